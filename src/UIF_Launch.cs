/*
 * Splash screen: on start it fires a stats request carrying a platform code and the first network
 * interface's physical address. After three seconds it hides the Company child, and after three
 * more it destroys itself and creates the login panel.
 */
using UnityEngine;
using System.Collections;

public class UIF_Launch : MonoBehaviour
{
    void Start()
    {
        System.Net.NetworkInformation.NetworkInterface[] nis =
            System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
        if (nis.Length > 0)
        {
            string device_id = nis[0] != null ? nis[0].GetPhysicalAddress().ToString() : "aaaaaaaaaaaaaa";
            int platform = GetPlatform();
            string request = string.Format("http://www.game-stats.example/game_start?type={0}&device_id={1}&ip=", platform, device_id);
            WWW www = new WWW(request);
        }

        StartCoroutine(Delay());
    }

    int GetPlatform()
    {
        return 1;
    }

    IEnumerator Delay()
    {
        yield return new WaitForSeconds(3);
        transform.Find("Company").gameObject.SetActive(false);

        yield return new WaitForSeconds(3);
        // Destroy takes effect at the end of the frame, so the panel creation below still runs.
        Destroy(gameObject);

        UIF_Login login = null;
        ResMgr.InitPanel("Resources/Panels/LoginPanel.prefab", ref login);
    }
}
