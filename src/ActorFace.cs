using System.Collections;
using UnityEngine;

/// <summary>
/// Emote plane above an actor's head: Init shows the face material on its Renderer for a while.
/// Hidden by switching the Renderer off, so the object stays findable under BP_Top.
/// </summary>
public class ActorFace : MonoBehaviour
{
    Renderer _renderer;

    Renderer face
    {
        get
        {
            if (!_renderer)
                _renderer = GetComponentInChildren<Renderer>();
            return _renderer;
        }
    }

    public void Scale(float s)
    {
        transform.localScale = Vector3.one * s;
    }

    public void Hide()
    {
        StopAllCoroutines();
        face.enabled = false;
    }

    /// <summary>
    /// A null material keeps the current one; a duration of 0 or less keeps the face up.
    /// </summary>
    public void Init(Material faceMat, float duration)
    {
        if (faceMat)
            face.material = faceMat;
        face.enabled = true;
        StopAllCoroutines();
        if (duration > 0)
            StartCoroutine(WaitHide(duration));
    }

    IEnumerator WaitHide(float duration)
    {
        yield return new WaitForSeconds(duration);
        face.enabled = false;
    }
}
