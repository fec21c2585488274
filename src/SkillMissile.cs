using UnityEngine;

/// <summary>
/// Missile that turns toward its target and flies forward, destroyed after m_Duration.
/// </summary>
public class SkillMissile : MonoBehaviour
{
    public Vector3 m_FlySpeed = Vector3.forward;

    public float m_Duration = 1;

    public Transform m_Target;

    Transform _myTr;
    Transform _target;
    ItemDartData _dart;

    void Start ()
    {
        // Start calls Init with the Inspector target only when no Init has run before it, so a
        // target given on the frame the missile is made stays.
        if (!_myTr)
            Init(m_Target, null);
    }

    public 
    void Init (Transform target, ItemDartData dart)
    {
        _myTr = transform;
        _target = target;
        _dart = dart;

        Destroy (gameObject, m_Duration);
    }

    void Update ()
    {
        Vector3 tarpos = _target.position;
        tarpos.y = _myTr.position.y;

        Quaternion tarrot = Quaternion.LookRotation (tarpos - _myTr.position, Vector3.up);

        // Turns partway toward the target each frame at a rate of 4 per second, so it curves
        // instead of snapping.
        _myTr.rotation = Quaternion.Lerp (_myTr.rotation, tarrot, Time.deltaTime * 4);
        _myTr.Translate (m_FlySpeed * Time.deltaTime);
    }

    void OnTriggerEnter (Collider other)
    {
    }
}
