// 游戏逻辑里的技能数据
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 存储自由 可链接的技能 兼容AOE技能和单体技能
public class SkillNode : ISkill
{
    [Tooltip("技能槽")]
    public SlotType m_Type;
    [Tooltip("目标类型")]
    public TarType m_TargetType;
    [Tooltip("对自己有效")]
    public bool m_SelfUsed;
    [Tooltip("吟唱可被打断")]
    public bool m_SingIntrrp = true;
    [Tooltip("命中率"), Range(0,100f)]
    public int m_HitRatio;
    [Tooltip("冷却时间")]
    public float m_CD = 0;
    [Tooltip("对同一目标单次只进行一次伤害")]
    public bool m_OnceHurt = true;
    [Tooltip("对自己有效")]
    public bool m_SetAITarget = true;
    [Tooltip("攻击距离")]
    public float m_AttackDistance = 0;

    /// <summary>
    /// Caps how many targets _hurtSet may hold; entries are only added when m_OnceHurt is set.
    /// </summary>
    [Header("伤害属性")]
    public int m_HurtNum = 1;//对多个目标有效

    [Header("fsm变量设置")]
    [Tooltip("设置目标到fsm")]
    public bool m_NeedTarget;
    [Tooltip("设置技能到fsm")]
    public bool m_NeedSkill;
    [Tooltip("设置攻击距离到fsm")]
    public bool m_NeedDistance;

    [Header("技能属性")]
    [Tooltip("技能FSM")]
    public GameObject fsmSkill;
    [Tooltip("连接的下一个技能")]
    public SkillNode m_Next;
    [Tooltip("伤害状态")]
    public AState m_HurtState;
    [Tooltip("伤害FSM")]
    public GameObject fsmHurt;
    [Tooltip("受击特效")]
    public BPNode m_HurtSE;
    [Tooltip("基础伤害的百分比")]
    public float m_Damage;
    [Tooltip("基础伤害")]
    public float m_DamageBase;
    [Tooltip("保底击退概率")]
    [Range(0, 100)]
    public float m_HitRate;
    [Tooltip("击退距离")]
    public HitBackType m_HBType;
    public float m_HitBack;
    [Tooltip("保底命中Buffer概率")]
    [Range(0, 100)]
    public float m_BuffRate;
    [Tooltip("持续时间")]
    public float m_BuffDuration;
    [Tooltip("Buffer")]
    public IBuffData m_Buffer;

    [Header("技能点属性")]
    [Tooltip("消耗的XP点")]
    public int m_CostSP;
    public int m_CostXP;
    [Tooltip("技能打到目标后获得的SP点")]
    public float m_SPGet;
    [Tooltip("技能打到目标后获取的XP点")]
    public float m_XPGet;

    [Header("熟练度")]
    [Tooltip("技能打到目标后获取的武器和技能熟练度")]
    public int m_Develop;
    public int m_DevelopMax;
    public SkillNode m_DevelopSkill;

    /// <summary>
    /// Seconds since the last cast or Init; it stays at its final value after cooling ends.
    /// </summary>
    float _cooling;
    /// <summary>
    /// Handle of the cooling coroutine on the CoroutineMgr singleton; it is stopped before a
    /// restart, so only one timer counts at a time.
    /// </summary>
    Coroutine _cc;

    /// <summary>
    /// Targets already damaged by the current cast; cleared on each cast and by Init.
    /// </summary>
    HashSet<GameObject> _hurtSet = new HashSet<GameObject>();

    /// <summary>
    /// Restarts the cooldown as if the skill had just been cast, and forgets the targets already
    /// hit.
    /// </summary>
    public void Init() 
    {
        if (_cc != null) 
        {
            Singleton<CoroutineMgr>.Get.StopCoroutine(_cc);
        }
        if (m_CD > 0)
        {
            _cc = Singleton<CoroutineMgr>.Get.StartCoroutine(StartCooling());
        }
        ClearHurtSet();
    }

    public override string GetTip()
    {
        return string.Empty;
    }

    public void ClearHurtSet()
    {
        _hurtSet.Clear();
    }

    /// <summary>
    /// Puts player casters into fight pose, except in the 集气 slot. Then it restarts the cooldown,
    /// clears the hit set, spawns fsmSkill at the caster's position and local rotation, writes the
    /// FSM variables the flags ask for, and records the FSM on the actor so Break can end it.
    /// </summary>
    public PlayMakerFSM Cast(GameObject caster, GameObject target) 
    {
        var pa = caster.GetComponent<Actor>();
        var pp = pa as Player;
        if (pp && m_Type != SkillNode.SlotType.集气)
        {
            pp.FightPose(10f);
        }

        if (_cc != null)
        {
            Singleton<CoroutineMgr>.Get.StopCoroutine(_cc);
        }
        if (m_CD > 0)
        {
            _cc = Singleton<CoroutineMgr>.Get.StartCoroutine(StartCooling());
        }
        _hurtSet.Clear();
        var go = GameObject.Instantiate(fsmSkill);
        go.transform.position = caster.transform.position;
        go.transform.localRotation = caster.transform.localRotation;
        var fsm = go.GetComponent<PlayMakerFSM>();
        BaseFun.SetLocalGameObject(fsm, "v_caster", caster);
        if (m_NeedTarget)
        {
            BaseFun.SetLocalGameObject(fsm, "v_target", target);
        }
        if (m_NeedSkill)
        {
            BaseFun.SetLocalObject(fsm, "v_casterskill", this);
        }
        if (m_NeedDistance)
        {
            BaseFun.SetLocalFloat(fsm, "v_distance", m_AttackDistance);
        }
        if (pa)
        {
            pa.skillFsm = fsm;
        }
        return fsm;
    }

    /// <summary>
    /// Adds Time.deltaTime after each frame until m_CD is reached. For example, with m_CD 2, the
    /// loop runs about 2 seconds of frames, then _cc becomes null.
    /// </summary>
    private IEnumerator StartCooling()
    {
        _cooling = 0;
        while (_cooling < m_CD)
        {
            yield return null;
            _cooling += Time.deltaTime;
        }
        _cc = null;
    }

    public void Break(Actor a)
    {
        if (a && a.skillFsm)
        {
            a.skillFsm.SendEvent("PLAYER_SKILL_ONBREAK");
            MonoBehaviour.Destroy(a.skillFsm.gameObject);
        }
    }

    /// <summary>
    /// Returns the cooldown progress: 0 right after a cast, rising to 1 or more when ready. With
    /// m_CD 4, one second after a cast gives 0.25.
    /// </summary>
    public float GetCD() 
    {
        return _cooling / m_CD;
    }

    /// <summary>
    /// Always returns null. It does nothing when either object has no Actor or either actor is
    /// dead.
    /// </summary>
    public PlayMakerFSM HitOther(GameObject killer, GameObject other)
    {
        var pkiller = killer.GetComponent<Actor>();
        var pother = other.GetComponent<Actor>();
        if (!pkiller || pkiller.IsDead() || !pother || pother.IsDead())
        {
            return null;
        }

        Player player = pkiller as Player;
        if (player)
        {
            //技能击中后飞出集气
            if (m_SPGet > 0)
            {
                Vector3 diff = pother.myTr.position - player.myTr.position;
                diff.y = 0;
                // The SP amount is truncated to an int, and the effect flies horizontally away
                // from the player.
                BaseFun.FlyJiQi(pother.myTr.position + Vector3.up, diff.normalized, (int)m_SPGet);
            }
            //!!!!技能熟练度处理
            player.m_Skill.AddDevelop(this, m_Develop);
            // XP is added only when ResMgr.gevent contains either of these ids.
            if (ResMgr.gevent.Contains(-19) || ResMgr.gevent.Contains(-15))
            {
                Singleton<Team>.Get.xp += m_XPGet;
            }
        }

        bool backFace = false;
        if (player)
        {
            backFace = BaseFun.IsBackFace(pother, player);
            if (backFace)
            {
                player.OnAddExp(1, ExpType.背击经验);
            }
            // A normal attack triggers equipment buffs only on the last link of its chain, where
            // m_Next is null; the three skill slots trigger them on every hit, and other slots
            // never do.
            switch (m_Type)
            {
                case SlotType.普攻:
                    if (null == m_Next)//最后一击
                    {
                        player.m_EquipBuff.OnHitSomeone(m_Type, pother);
                    }
                    break;
                case SlotType.技能1:
                case SlotType.技能2:
                case SlotType.技能3:
                    player.m_EquipBuff.OnHitSomeone(m_Type, pother);
                    break;
            }
        }

        // A target already in the hit set, or a full set of m_HurtNum targets, takes no damage
        // from this cast.
        if (pkiller && pother && !_hurtSet.Contains(pother.gameObject) && _hurtSet.Count < m_HurtNum)
        {
            if (m_OnceHurt)
            {
                _hurtSet.Add(pother.gameObject);
            }
            pother.OnDamage(new DamageParam(killer, this, backFace));
        }

        return null;
    }

    public bool IsMiss(Actor killer, Actor wounded)
    {
        // A miss needs both checks. The hit roll is an int from 0 to 99, so with m_HitRatio 80
        // only rolls 81 to 99 pass the first test, and m_HitRatio 99 or more never misses.
        return m_HitRatio < Random.Range(0, 100) && BaseFun.IsMiss(killer.dex, wounded.alg);
    }

    public int GetDamage(Actor killer, Actor wounded)
    {
        int att = killer.str;
        int def = wounded.def;
        // Defense is cut to a tenth (integer division) while frozen and multiplied by ten while
        // petrified; both apply if both states are present.
        if (wounded.m_Buffer.ContainSState(SpeState.冰冻))
        {
            def /= 10;
        }
        if (wounded.m_Buffer.ContainSState(SpeState.石化))
        {
            def *= 10;
        }

        float dmg = BaseFun.GetBaseDamage(att, def);
        dmg *= m_Damage;

        if (killer is Player)
        {
            if (SlotType.普攻 == m_Type)
            {
                if (killer.wx != 6 && wounded.wx != 6)
                {
                    dmg *= Const.YYWX_FACTOR[killer.wx, wounded.wx];
                }
            }
            else
            {
                dmg += BaseFun.GetSpiritualityAddtion(killer as Player, dmg);
            }
        }

        // The flat base damage is applied away from zero, so the result keeps its sign.
        if (dmg >= 0)
        {
            dmg += m_DamageBase;
        }
        else
        {
            dmg -= m_DamageBase;
        }

        // Any result with a magnitude under 1 becomes ±1, and the int cast then truncates toward
        // zero. For example, 0.4 becomes 1 and 12.7 becomes 12.
        if (dmg < 1f && dmg > 0)
        {
            dmg = 1;
        }
        else if (dmg < 0 && dmg > -1f)
        {
            dmg = -1;
        }

        return (int)dmg; //NPC实际伤害数字
    }

}
