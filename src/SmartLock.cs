using UnityEngine;

/// <summary>
/// The player's target lock: the nearest live monster in range, a manual target shared with the
/// team, and turning the player toward the target.
/// </summary>
public class SmartLock
{
    Player _owner;

    public GameObject manualAttakingTarget { get; set; }

    public SmartLock(Player owner)
    {
        _owner = owner;
    }

    /// <summary>
    /// The nearest live object tagged Monster within radius on the ground plane, or null.
    /// </summary>
    public GameObject SmartTarget(float radius)
    {
        GameObject best = null;
        float bestDis = radius * radius;
        foreach (GameObject go in GameObject.FindGameObjectsWithTag(TagDef.Monster))
        {
            if (!IsAlive(go))
                continue;
            Vector3 diff = go.transform.position - _owner.myTr.position;
            diff.y = 0;
            if (diff.sqrMagnitude <= bestDis)
            {
                bestDis = diff.sqrMagnitude;
                best = go;
            }
        }
        return best;
    }

    /// <summary>
    /// Picks the target for the skill's target type (a live manual target first when attacking),
    /// turns the player toward it and points keyDir at it. Without a target the player turns along
    /// keyDir, if any.
    /// </summary>
    public GameObject FaceToSmart(ref Vector3 keyDir, TarType type)
    {
        GameObject tar = null;
        if (type == TarType.attacking && IsAlive(manualAttakingTarget))
            tar = manualAttakingTarget;
        else if (type != TarType.none)
            tar = SmartTarget(_owner.data.smartFindDis);

        if (tar)
        {
            Vector3 dir = tar.transform.position - _owner.myTr.position;
            dir.y = 0;
            if (dir.sqrMagnitude > 0)
                keyDir = dir.normalized;
            _owner.FaceTo(tar.transform.position);
        }
        else if (keyDir.sqrMagnitude > 0)
        {
            _owner.FaceTo(_owner.myTr.position + keyDir);
        }
        return tar;
    }

    /// <summary>
    /// A monster hit by the player under control becomes the manual target of the whole team.
    /// </summary>
    public void AttackTarget(Player self, GameObject target)
    {
        if (self == ResMgr.curCtrlPlayer && IsAlive(target) && target.tag == TagDef.Monster)
            Singleton<Team>.Get.CommitAttackTarget(target);
    }

    /// <summary>
    /// Whoever hurts the player becomes its manual target, unless it already has a live one.
    /// </summary>
    public void DamageSource(Player self, GameObject attacker)
    {
        if (IsAlive(attacker) && !IsAlive(manualAttakingTarget) && attacker.tag == TagDef.Monster)
            manualAttakingTarget = attacker;
    }

    static bool IsAlive(GameObject go)
    {
        if (!go || !go.activeInHierarchy)
            return false;
        Actor a = go.GetComponent<Actor>();
        return a && !a.IsDead();
    }
}
