/*
 * Fades every active CanvasRenderer on and under this object from the given colour's alpha to
 * fully transparent or fully opaque. The timing uses real time, so Time.timeScale does not slow
 * it. Each FadeIn or FadeOut call activates the object, cancels any running fade and starts a new
 * coroutine. A fade-out ends by deactivating the object, and both kinds then run the optional
 * callback.
 */
using System;
using UnityEngine;
using System.Collections;

public class UIF_Fade : MonoBehaviour
{
    /// <summary>
    /// Halts a fade where it is: alpha keeps its current value, the object stays active and the
    /// callback is not run.
    /// </summary>
    public void Stop()
    {
        StopAllCoroutines();
    }

    public void FadeOut(Color c, float dur = 2, Action onfinish = null)
    {
        gameObject.SetActive(true);

        StopAllCoroutines();
        StartCoroutine(FadeOut(dur, c, onfinish));
    }

    IEnumerator FadeOut(float cost, Color c, Action onfinish)
    {
        CanvasRenderer[] crs = GetComponentsInChildren<CanvasRenderer>();
        foreach (CanvasRenderer cr in crs)
        {
            cr.SetColor(c);
        }

        float timeMark = Time.realtimeSinceStartup;
        // With a duration of zero or less the loop never runs and alpha jumps straight to its end
        // value. With alpha 1 and a duration of 2, one second in gives Lerp(1, 0, 0.5) = 0.5.
        while (Time.realtimeSinceStartup - timeMark < cost)
        {
            float cur = Time.realtimeSinceStartup - timeMark;

            foreach (CanvasRenderer cr in crs)
            {
                cr.SetAlpha(Mathf.Lerp(c.a, 0, cur / cost));
            }

            yield return null;
        }

        foreach (CanvasRenderer cr in crs)
        {
            cr.SetAlpha(0);
        }

        gameObject.SetActive(false);

        if (onfinish != null)
        {
            onfinish();
        }
    }

    public void FadeIn(Color c, float dur = 2, Action onfinish = null)
    {
        gameObject.SetActive(true);

        StopAllCoroutines();
        StartCoroutine(FadeIn(dur, c, onfinish));
    }

    IEnumerator FadeIn(float cost, Color c, Action onfinish)
    {
        CanvasRenderer[] crs = GetComponentsInChildren<CanvasRenderer>();
        foreach (CanvasRenderer cr in crs)
        {
            cr.SetColor(c);
        }

        float timeMark = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - timeMark < cost)
        {
            float cur = Time.realtimeSinceStartup - timeMark;

            foreach (CanvasRenderer cr in crs)
            {
                cr.SetAlpha(Mathf.Lerp(c.a, 1, cur / cost));
            }

            yield return null;
        }

        foreach (CanvasRenderer cr in crs)
        {
            cr.SetAlpha(1);
        }

        if (onfinish != null)
        {
            onfinish();
        }
    }
}
