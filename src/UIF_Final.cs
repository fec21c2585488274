/*
 * Ending screen: it fades in on start, then after two real-time seconds a mouse click or any held
 * key loads the Login scene and destroys this object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class UIF_Final : MonoBehaviour
{
    void Start()
    {
        gameObject.AddComponent<UIF_Fade>().FadeIn(Const.WhiteHya);

        StartCoroutine(WaitInput());
    }

    IEnumerator WaitInput()
    {
        yield return new WaitForSecondsRealtime(2f);

        while(true)
        {
            if (Input.GetMouseButtonDown(0) || Input.anyKey)
            {
                SceneManager.LoadScene("Login");

                Destroy(gameObject);
            }
            yield return null;
        }
    }
}
