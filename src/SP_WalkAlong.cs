/*
 * Moves the object each frame along the ground plane toward the current child of m_Path at m_Speed
 * units per second, facing the way it moves. _next counts up and wraps around by modulo.
 */
using UnityEngine;

/// <summary>
/// Walks the object through the children of m_Path in order, looping, until WalkAlongStop.
/// </summary>
public class SP_WalkAlong : MonoBehaviour
{
    public Transform m_Path;
    public float m_Speed = 1.5f;

    int _next;
    bool _stopped;

    public void WalkAlongStop()
    {
        _stopped = true;
    }

    void Update()
    {
        if (_stopped || !m_Path || m_Path.childCount == 0)
            return;

        Vector3 dest = m_Path.GetChild(_next % m_Path.childCount).position;
        Vector3 diff = dest - transform.position;
        diff.y = 0;
        float step = m_Speed * Time.deltaTime;
        if (diff.magnitude <= step)
        {
            _next++;
            // The final step is shortened to the remaining distance, so the object lands on the
            // point instead of overshooting it.
            step = diff.magnitude;
        }
        if (diff.sqrMagnitude > 0)
        {
            transform.LookAt(transform.position + diff);
            transform.position += diff.normalized * step;
        }
    }
}
