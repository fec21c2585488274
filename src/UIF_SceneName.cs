using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 题词: fades the scene name in, and out again after the duration (real time).
/// </summary>
public class UIF_SceneName : MonoBehaviour
{
    UIF_Fade _fade;
    Text _text;
    float _fadeDur = 1f;

    void Awake()
    {
        _fade = gameObject.AddComponent<UIF_Fade>();
        _text = GetComponentInChildren<Text>();
    }

    public void Show(string sceneName, float duration)
    {
        _text.text = sceneName;
        // FadeIn activates the panel first, so the timer below can start.
        _fade.FadeIn(Const.WhiteHya, _fadeDur);
        StopAllCoroutines();
        StartCoroutine(WaitHide(duration));
    }

    IEnumerator WaitHide(float duration)
    {
        yield return new WaitForSecondsRealtime(duration);
        _fade.FadeOut(Color.white, _fadeDur);
    }

    public void Hide()
    {
        StopAllCoroutines();
        _fade.Stop();
        gameObject.SetActive(false);
    }
}
