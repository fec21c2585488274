/*
 * Shows a pickup tip as "name" + "x" + count with an optional icon, waits 0.4 s, then fades out
 * over 0.5 s and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIF_RollTip : MonoBehaviour
{
    public void ShowText(Sprite s, string content, int num)
    {
        // A null sprite keeps the prefab's icon.
        if (s) transform.Find("Icon").GetComponent<Image>().sprite = s;
        transform.Find("Name").GetComponent<Text>().text = content + "x" + num;
        StartCoroutine(FadeOut());
    }

    IEnumerator FadeOut()
    {
        yield return new WaitForSeconds(0.4f);
        gameObject.AddComponent<UIF_Fade>().FadeOut(Color.white, 0.5f, () => { Destroy(this.gameObject); });
    }
}
