/*
 * Scrolls a text upward through a RectMask2D window, one unit per step at rate steps per second,
 * then destroys the object and calls onFinish.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIF_ScrollText : MonoBehaviour
{
    public void Show(string content, float rate, float hgt, System.Action onFinish)
    {
        RectMask2D filter = GetComponentInChildren<RectMask2D>();
        Text text = GetComponentInChildren<Text>();
        // The text starts half of (hgt + mask height) below centre and stops the same distance
        // above it. With hgt 400 and mask 200 it moves from -300 to 300, which is 600 steps, or
        // about 10 s at rate 60.
        float offY = -(hgt + filter.rectTransform.rect.height) / 2;

        text.text = content;
        StartCoroutine(ScrollText(text, offY, rate, onFinish));
    }

    IEnumerator ScrollText(Text obj, float offY, float rate, System.Action onFinish)
    {
        float targetY = -offY;
        while (offY < targetY)
        {
            Vector2 pos = obj.rectTransform.anchoredPosition;
            pos.y = offY;
            offY = offY + 1;
            obj.rectTransform.anchoredPosition = pos;

            // rate must be positive. Each wait lasts at least one frame, so the frame rate caps
            // the speed.
            yield return new WaitForSeconds(1 / rate);
        }

        Destroy(gameObject);
        onFinish();
    }
}
