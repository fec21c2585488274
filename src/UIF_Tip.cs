/*
 * Shows a message panel with an optional frame and black background; the text is either typed out
 * by a TextEffectBase or set at once. Both entry points fade the panel in, cancel any pending hide
 * and, when duration is positive, start WaitHide, which fades out and destroys the whole object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class UIF_Tip : MonoBehaviour
{

    private UIF_Fade _fade;
    private Text _text;//文字
    private Transform _frameTr;//边界框
    private Image _bgImage;//黑色背景框
    private TextEffectBase _tef;//打字机打印效果
    private float _fadeDur = 0.6f;//渐出显示时间

    void Awake()
    {
        var tr = transform;
        _frameTr = tr.Find("BGImage") as Transform;
        _bgImage = tr.GetComponent<Image>();
        _fade = gameObject.AddComponent<UIF_Fade>();
        _text = tr.Find("Text").GetComponent<Text>();
        _tef = _text.GetComponent<TextEffectBase>();
        _tef.realTime = true;
    }

    public void RollText(TextAnchor alignType, string content, float rollOut, float duration, bool bframe, bool bBlackBG, bool clsNullChar)
    {
        _bgImage.enabled = bBlackBG;
        _frameTr.gameObject.SetActive(bframe);
        _fade.FadeIn(Const.WhiteHya, _fadeDur, null);
        _text.alignment = alignType;
        _tef.clsNullChar = clsNullChar;
        _tef.Show(content, 0, rollOut);
        // Stopping coroutines first means a repeated call restarts the timer instead of letting an
        // earlier hide close the new text; a duration of 0 or less leaves the tip shown.
        StopAllCoroutines();
        if (duration > 0)
        {
            StartCoroutine(WaitHide(duration));
        }
    }

    public void ShowText(TextAnchor alignType, string content, float duration, bool bframe, bool bBlackBG)
    {
        _bgImage.enabled = bBlackBG;
        _frameTr.gameObject.SetActive(bframe);
        _fade.FadeIn(Const.WhiteHya, _fadeDur, null);
        _text.alignment = alignType;
        _text.text = content;
        StopAllCoroutines();
        if (duration > 0)
        {
            StartCoroutine(WaitHide(duration));
        }
    }

    IEnumerator WaitHide(float delay)
    {
        // Real time is used, so the wait also ends while Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(delay);
        _fade.FadeOut(Color.white, _fadeDur, () =>
        {
            GameObject.Destroy(gameObject);
        });
    }

}
