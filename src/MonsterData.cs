/*
 * Inspector data for one kind of monster, built on ActorData. Init copies patrol, alert, pursuit,
 * skill-range and lose-target values into the PlayMaker FSM's local floats, using fallback ranges
 * when a skill slot is empty. Explode rolls loot at a point one unit above the monster. The normal
 * list is always rolled, with level times 3 added to currency drops. The five-element list pays
 * out only for entries that match the killer's attribute, and the back-kill list is rolled only
 * when backKill is true.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;

///<summary>
///怪物数据
///</summary>
public class MonsterData : ActorData
{
    [Header("Monster属性")]
    ///<summary>
    ///怪物类型
    ///</summary>
    public Type monType;
    ///<summary>
    ///普攻音效
    ///</summary>
    [Tooltip("普攻音效")]
    public AudioClip m_PuGongSE;
    ///<summary>
    ///可受击硬直
    ///</summary>
    [Tooltip("可受击硬直")]
    public bool CanHit;
    ///<summary>
    ///是否可击飞
    ///</summary>
    [Tooltip("可击飞")]
    public bool CanHitFly;
    ///<summary>
    ///死亡时碰撞
    ///</summary>
    [Tooltip("死亡时碰撞")]
    public bool ccOnDeath;
    ///<summary>
    ///怪物初始化后赋予fsm的属性
    ///</summary>
    [Tooltip("巡逻速度")]
    public float PatrolSpeed = 5f;
    [Tooltip("巡逻半径(以出生点为圆心)")]
    public float PatrolRadius = 3f;
    [Tooltip("警戒边境(范围内发起追击)")]
    public float AlertRadius = 6f;
    [Tooltip("追击速度")]
    public float PursueSpeed = 8f;
    [Tooltip("逃离半径")]
    public float ElusionRadius = 4f;
    [Tooltip("丢失目标距离")]
    public float LostDis = 10f;
    [Tooltip("战斗属性")]
    public FtAttr FightAttribute;
    ///<summary>
    ///掉落列表
    ///</summary>
    [Tooltip("掉落列表")]
    public Node[] FlopList;
    ///<summary>
    ///背后击杀掉落列表
    ///</summary>
    [Tooltip("背后击杀掉落列表")]
    public Node[] backKillFlopList;
    ///<summary>
    ///五行掉落列表
    ///</summary>
    [Tooltip("五行属性逆向击杀掉落列表")]
    public WXNode[] wxKillFlopList;
    ///<summary>
    ///怪物的技能
    ///</summary>
    [Tooltip("怪物的普攻技能")]
    public SkillNode pugong;
    [Tooltip("怪物的普攻技能")]
    public SkillNode skill1;
    [Tooltip("怪物的普攻技能")]
    public SkillNode skill2;
    [Tooltip("怪物的普攻技能")]
    public SkillNode skill3;
    [Tooltip("怪物的普攻技能")]
    public SkillNode skillXP;

    public override void Init(PlayMakerFSM fsm)
    {
        base.Init(fsm);
        BaseFun.SetLocalFloat(fsm, "v_WalkSpeed", PatrolSpeed);
        BaseFun.SetLocalFloat(fsm, "v_PatrolRadius", PatrolRadius);
        BaseFun.SetLocalFloat(fsm, "v_AlertRadius", AlertRadius);
        BaseFun.SetLocalFloat(fsm, "v_ElusionRadius", ElusionRadius);
        BaseFun.SetLocalFloat(fsm, "v_RunSpeed", PursueSpeed);

        // An empty attack slot gets range 2 and empty skill slots get 6; skillXP is not passed to
        // the FSM.
        BaseFun.SetLocalFloat(fsm, "v_AttakDis", pugong ? pugong.m_AttackDistance : 2.0f);
        BaseFun.SetLocalFloat(fsm, "v_Skill1Dis", skill1 ? skill1.m_AttackDistance : 6.0f);
        BaseFun.SetLocalFloat(fsm, "v_Skill2Dis", skill2 ? skill2.m_AttackDistance : 6.0f);
        BaseFun.SetLocalFloat(fsm, "v_Skill3Dis", skill3 ? skill3.m_AttackDistance : 6.0f);
        BaseFun.SetLocalFloat(fsm, "v_LostDis", LostDis);
    }

    public void Explode(Monster mon, bool backKill, WXAttr killerWXAttr)
    {
        Vector3 ePos = mon.myTr.position + Vector3.up;
        // For example, a level-4 monster adds 12 to each currency drop from FlopList only; the
        // other two lists add nothing.
        Explod(ePos, FlopList, mon.level * 3);
        ExplodWX(ePos, wxKillFlopList, killerWXAttr);
        if (backKill)
            Explod(ePos, backKillFlopList, 0);
    }

    void Explod(Vector3 v, Node[] flop, int numAdd)
    {
        foreach (Node fnode in flop)
        {
            // The integer roll is 0..99, so rate 0.3 drops when the roll is under 30, a 30%
            // chance. Rate 0 never drops and rate 1 always does.
            if (UnityEngine.Random.Range(0, 100) < fnode.rate * 100)
            {
                // A negative num drops exactly -num. A positive num rolls the integer range n/2+1
                // to n, because the upper bound is exclusive: 5 gives 3..5 and 1 gives 1.
                int num = fnode.num < 0 ? -fnode.num : UnityEngine.Random.Range(fnode.num / 2 + 1, fnode.num + 1);
                if (num > 0) {
                    if (fnode.item.MainType == ItemData.iType.货币类) num += numAdd;
                    BaseFun.Explode(v, fnode.item, num);
                }
            }
        }
    }
    void ExplodWX(Vector3 v, WXNode[] flop, WXAttr killerWXAttr)
    {
        if (flop == null) return;
        foreach (WXNode fnode in flop)
        {
            // The element match is checked before the chance roll, so an entry for another
            // attribute never drops.
            if(killerWXAttr == fnode.killerWXAttr && UnityEngine.Random.Range(0, 100) < fnode.rate * 100)
            {
                int num = fnode.num < 0 ? -fnode.num : UnityEngine.Random.Range(fnode.num / 2 + 1, fnode.num + 1);
                if (num > 0) BaseFun.Explode(v, fnode.item, num);
            }
        }
    }

    ///<summary>
    ///怪物类型枚举
    ///</summary>
    public enum Type
    {
        小怪,
        精英,
        Boss,
        /// <summary>
        /// 普通 shares 小怪's value, so it is the same type under another name.
        /// </summary>
        普通 = 小怪
    }

    ///<summary>
    ///怪物掉落结点
    ///</summary>
    [System.Serializable]
    public class Node
    {
        [Tooltip("物品")]
        public ItemData item;
        ///<summary>
        ///物品的数量，大于0掉落n/2+1到n之间的数量，小于0正好掉落(-n)个
        ///</summary>
        [Tooltip("物品数量(>0数量随机<0固定数量)")]
        public int num;
        ///<summary>
        ///物品的掉落概率
        ///</summary>
        [Range(0, 1)]
        [Tooltip("掉落概率")]
        public float rate;
    }
    [System.Serializable]
    public class WXNode : Node
    {
        /// <summary>
        /// The killer's five-element attribute this drop needs; ExplodWX compares it for equality.
        /// </summary>
        [Tooltip("击杀者属性")]
        public ActorData.WXAttr killerWXAttr;
    }
}
