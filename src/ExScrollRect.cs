using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Scrolls a ScrollRect to a normalised position, 0 at the top.
/// </summary>
public class ExScrollRect : UIBehaviour
{
    ScrollRect _sr;

    public void SetProgressBar(float t)
    {
        _sr.verticalNormalizedPosition = 1f - Mathf.Clamp(t, 0f, 1f);
    }

    public static ExScrollRect Get(ScrollRect sr)
    {
        ExScrollRect c = sr.GetComponent<ExScrollRect>();
        if (!c)
        {
            c = sr.gameObject.AddComponent<ExScrollRect>();
        }
        c._sr = sr;
        return c;
    }
}
