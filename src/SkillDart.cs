/*
 * Homing dart: after Init gives it a target and its FSM, it turns toward the target at its own
 * height, flies forward, and reports a hit or timeout to that FSM by event before destroying
 * itself.
 */
using UnityEngine;

public class SkillDart : MonoBehaviour
{
    public Vector3 m_FlySpeed = Vector3.forward;

    public float m_Duration = 1;

    Transform _myTr;
    Actor _target;
    PlayMakerFSM _dart;
    bool _bInit = false;

    public
        void Init (Actor target, PlayMakerFSM dart)
    {
        _myTr = transform;
        _target = target;
        _dart = dart;

        _bInit = true;
    }

    void Update ()
    {
        if (_bInit)
        {
            // Unity's null test also catches a destroyed Actor, so a vanished target ends the dart
            // as a timeout.
            if (null == _target)
            {
                _dart.SendEvent ("Item_DartTimeOut");
                Destroy (gameObject);
                return;
            }

            Vector3 tpos = _target.myTr.position;
            tpos.y = _myTr.position.y;
            _myTr.LookAt (tpos);
            _myTr.Translate (m_FlySpeed * Time.deltaTime);

            m_Duration -= Time.deltaTime;
            if (m_Duration < 0 || null == _target || _target.IsDead ())
            {
                _dart.SendEvent ("Item_DartTimeOut");
                Destroy (gameObject);
            }
        }
    }

    void OnTriggerEnter (Collider other)
    {
        if (_dart)
        {
            // Only the given target counts as a hit; other colliders pass through.
            if (_target && _target.gameObject == other.gameObject)
            {
                _dart.SendEvent ("Item_DartHitSomeOne");
                Destroy (gameObject);
            }
        }
    }
}
