/*
 * Shows a scene name and a poem. It fades in over 0.6 s, stays for duration seconds after the
 * fade-in ends, then fades out over 2 s and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIF_ScenePoem : MonoBehaviour
{
    public void Show(string name, string content, float duration)
    {
        transform.Find("Name").GetComponentInChildren<Text>().text = name;
        const float __delay = 0.6f;

        // The text effect starts after 0.9 s and gets two thirds of duration as rollOut; a
        // duration of 6 gives 4.
        transform.Find("Content").GetComponent<TextEffectBase>().Show(content, __delay * 1.5f, duration * 2 / 3);
        gameObject.AddComponent<UIF_Fade>().FadeIn(Const.WhiteHya, 0.6f, ()=>
        {
            StartCoroutine(FadeOut(duration));
        });
    }

    IEnumerator FadeOut(float duration)
    {
        yield return new WaitForSeconds(duration);
        gameObject.AddComponent<UIF_Fade>().FadeOut(Color.white, 2f, () =>
        {
            GameObject.Destroy(gameObject);
        });
    }
}
