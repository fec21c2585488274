/*
 * Parameter holders for damage from an attacker or from a trap, plus a serializable bind-point and
 * effect pair whose Bind spawns a short-lived effect attached to an actor.
 */
using System;
using UnityEngine;

public class DamageParam
{
    public GameObject killer;
    public SkillNode skill;
    public Actor killerActor;
    public bool bBackHit;

    public DamageParam(GameObject killer, SkillNode skill, bool backHit)
    {
        this.killer = killer;
        this.skill = skill;
        this.bBackHit = backHit;
        // killer must be non-null; killerActor is null when that object has no Actor component.
        this.killerActor = killer.GetComponent<Actor>();
    }
}
//陷阱伤害参数
public class TrapDamageParam
{
    public FFType flyFontType;
    public AState hitState;
    public Vector3 hitBack;
    public int damage;

    public TrapDamageParam(AState s, Vector3 v, int damage, FFType ft)
    {
        this.hitState = s;
        this.damage = damage;
        this.hitBack = v;
        flyFontType = ft;
    }
}
[Serializable]
public class BPNode
{
    public BindPoint bindPt;
    public GameObject effPrefab;

    public void Bind(Actor a, float dur = 1.2f)
    {
        // An unassigned prefab makes Bind a no-op; Unity's object truth test also treats a
        // destroyed prefab as false.
        if (effPrefab)
        {
            GameObject geff = GameObject.Instantiate(effPrefab);
            Transform tm = geff.transform;
            // Parenting to the bind point and then zeroing localPosition puts the effect on that
            // point and makes it follow that transform.
            tm.SetParent(BaseFun.GetBP(a.myTr, bindPt));
            tm.localPosition = Vector3.zero;

            // Removed after dur seconds, 1.2 by default; a dur of 0 removes it at the end of the
            // current frame.
            GameObject.Destroy(tm.gameObject, dur);
        }
    }
}
