/*
 * Shows a character's name and a poem through the Content text effect. It fades in over 0.6 s,
 * stays for duration seconds after the fade-in ends, then fades out over 0.6 s and destroys
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIF_PersonPoem : MonoBehaviour
{
    const float _fadeDur = 0.6f;

    public void Show(string name, string content, float delay, float rollOut, float duration)
    {
        transform.Find("Name").GetComponentInChildren<Text>().text = name;
        transform.Find("Content").GetComponent<TextEffectBase>().Show(content, delay, rollOut);

        // The hold timer starts only in the fade-in callback, so the total time on screen is about
        // 0.6 + duration + 0.6 s.
        gameObject.AddComponent<UIF_Fade>().FadeIn(Const.WhiteHya, _fadeDur, () =>
        {
            StartCoroutine(FadeOut(duration));
        });
    }

    IEnumerator FadeOut(float duration)
    {
        yield return new WaitForSeconds(duration);

        gameObject.AddComponent<UIF_Fade>().FadeOut(Color.white, _fadeDur, () =>
        {
            GameObject.Destroy(gameObject);
        });
    }
}
