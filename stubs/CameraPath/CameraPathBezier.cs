// Replacement for the camera path plug-in: a bezier path through control points and an animator moving a target along it.
// JSON prefab form: the path object carries CameraPathBezier (and CameraPathBezierAnimator when something moves along
// it); its control points are children, in order, each with a CameraPathBezierControlPoint component:
//   {"name": "Path", "components": [{"type": "CameraPathBezier", "fields": {"mode": "followpath"}},
//     {"type": "CameraPathBezierAnimator", "fields": {"pathTime": 3}}],
//    "children": [{"name": "P0", "components": [{"type": "CameraPathBezierControlPoint"}]}, ...]}
// "controlPoints": [{"ref": "P0"}, ...] may list them instead. The curve passes through every point (Catmull-Rom
// tangents); GetPathPosition(t) takes t in 0..1 as the fraction of the path's arc length.
using UnityEngine;

public class CameraPathBezierControlPoint : MonoBehaviour { }

public class CameraPathBezier : MonoBehaviour
{
    public enum viewmodes { none, target, followpath, reverseFollowpath }

    public viewmodes mode;
    public Transform target;
    public CameraPathBezierControlPoint[] controlPoints;

    void Awake() { Points(); }

    public int numberOfControlPoints { get { return Points().Length; } }

    // Arc length from the first control point to each control point.
    public float[] storedArcCumulativeLengths
    {
        get
        {
            var p = Points();
            var lengths = new float[p.Length];
            for (int i = 1; i < p.Length; i++)
            {
                float s = 0;
                Vector3 a = p[i - 1];
                for (int k = 1; k <= 16; k++)
                {
                    var b = Segment(p, i - 1, k / 16f);
                    s += Vector3.Distance(a, b);
                    a = b;
                }
                lengths[i] = lengths[i - 1] + s;
            }
            return lengths;
        }
    }

    public Vector3 GetPathPosition(float t)
    {
        var p = Points();
        if (p.Length == 0) return Vector3.zero;
        if (p.Length == 1) return p[0];
        var lengths = storedArcCumulativeLengths;
        float d = Mathf.Clamp01(t) * lengths[p.Length - 1];
        int i = 0;
        while (i < p.Length - 2 && lengths[i + 1] < d) i++;
        float seg = lengths[i + 1] - lengths[i];
        return Segment(p, i, seg > 0 ? (d - lengths[i]) / seg : 0);
    }

    Vector3[] Points()
    {
        var cps = controlPoints != null && controlPoints.Length > 0 ? controlPoints : GetComponentsInChildren<CameraPathBezierControlPoint>(true);
        controlPoints = cps;
        var p = new Vector3[cps.Length];
        for (int i = 0; i < cps.Length; i++) p[i] = cps[i].transform.position;
        return p;
    }

    static Vector3 Segment(Vector3[] p, int i, float u)
    {
        Vector3 p0 = p[i], p3 = p[i + 1];
        Vector3 p1 = p0 + (p3 - p[i > 0 ? i - 1 : i]) * (1f / 6f);
        Vector3 p2 = p3 - (p[i + 2 < p.Length ? i + 2 : i + 1] - p0) * (1f / 6f);
        float v = 1 - u;
        return p0 * (v * v * v) + p1 * (3 * v * v * u) + p2 * (3 * v * u * u) + p3 * (u * u * u);
    }
}
