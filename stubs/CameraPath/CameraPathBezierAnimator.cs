// Replacement for the camera path plug-in's animator: moves animationTarget along the CameraPathBezier on the
// same object over pathTime seconds (scaled time), facing as the path's mode says, then raises AnimationFinished.
using UnityEngine;

public class CameraPathBezierAnimator : MonoBehaviour
{
    public delegate void AnimationFinishedEventHandler();
    public event AnimationFinishedEventHandler AnimationFinished;

    public Transform animationTarget;
    public float pathTime = 10;
    public bool isCamera;

    float _percent;
    bool _playing;

    public void Play() { _playing = true; }

    // Jumps to a fraction (0..1) of the path and places the target there.
    public void Seek(float value)
    {
        _percent = Mathf.Clamp01(value);
        Place();
    }

    void Update()
    {
        if (!_playing) return;
        _percent = pathTime > 0 ? Mathf.Clamp01(_percent + Time.deltaTime / pathTime) : 1;
        Place();
        if (_percent < 1) return;
        _playing = false;
        if (AnimationFinished != null) AnimationFinished();
    }

    void Place()
    {
        var path = GetComponent<CameraPathBezier>();
        if (!path || !animationTarget) return;
        var pos = path.GetPathPosition(_percent);
        animationTarget.position = pos;
        if (path.mode == CameraPathBezier.viewmodes.target)
        {
            if (path.target) animationTarget.LookAt(path.target);
        }
        else if (path.mode != CameraPathBezier.viewmodes.none)
        {
            var ahead = path.GetPathPosition(Mathf.Min(_percent + 0.01f, 1)) - path.GetPathPosition(Mathf.Max(_percent - 0.01f, 0));
            if (path.mode == CameraPathBezier.viewmodes.reverseFollowpath) ahead = ahead * -1;
            if (ahead.sqrMagnitude > 0) animationTarget.LookAt(pos + ahead);
        }
    }
}
