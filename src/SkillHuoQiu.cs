/*
 * Straight-flying skill projectile that passes its trigger hits to the caster's skill.
 */
using UnityEngine;

public class SkillHuoQiu : MonoBehaviour
{
    public Vector3 m_FlySpeed = Vector3.forward;

    public float m_Duration = 1;

    public bool m_bHitDestroy = true;

    public bool m_bAutoDetach = true;

    Transform myTr;

    Actor myActor;

    SkillNode skill;

    Actor _theActor;

    void SetCaster (GameObject go)
    {
        _theActor = go.GetComponent<Actor>();
        myActor = _theActor;
        // The skill is captured now, so a later change of the caster's curSkill does not affect
        // this projectile; the collider is switched on only here.
        skill = myActor.curSkill;

        Collider col = GetComponent<Collider>();
        col.enabled = true;
    }


    void Start ()
    {
        myTr = transform;
        // A caster set by SetCaster before Start wins over the parent Actor; detaching stops the
        // projectile following the caster, and a negative duration skips the timed destroy.
        myActor = null != _theActor ? _theActor : GetComponentInParent<Actor> ();
        if (myActor)
        {
            skill = myActor.curSkill;
        }

        if (m_bAutoDetach)
            myTr.parent = null;

        if (m_Duration >= 0)
            Destroy (gameObject, m_Duration);
    }
    
    void Update ()
    {
        myTr.Translate (m_FlySpeed * Time.deltaTime);
    }
    
    void OnTriggerEnter (Collider other)
    {
        // The caster itself is skipped unless m_SelfUsed is set.
        if (skill && (skill.m_SelfUsed || myActor.gameObject != other.gameObject))
        {
            Player player = myActor as Player;
            if (player && skill.m_SetAITarget)
                player.smartLock.AttackTarget (player, other.gameObject);

            skill.HitOther (myActor.gameObject, other.gameObject);

            if (m_bHitDestroy)
                Destroy (gameObject);
        }
    }
}
