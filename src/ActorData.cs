/*
 * Inspector-set base settings for actors: an elemental attribute, states and buffs to be immune
 * to, birth, hurt and death effect nodes, and a crowding weight; Init is an empty hook that
 * subclasses may override.
 */
using UnityEngine;

public abstract class ActorData : IData
{
    /// <summary>
    /// 五行属性
    /// </summary>
    public enum WXAttr { 金 = 0, 木, 水, 火, 土, 混元, 无 }

    [Tooltip("五行属性")]
    [Header("Actor属性")]
    public WXAttr WuXing;
    [Tooltip("免疫的状态")]
    public SpeState[] m_ImmuneState;
    [Tooltip("免疫的Buff")]
    public IBuffData[] m_ImmuneBuff;

    [Tooltip("出生特效")]
    public BPNode m_BornSE;
    [Tooltip("受击特效")]
    public BPNode m_HurtSE;
    [Tooltip("死亡特效")]
    public BPNode m_DeathSE;

    [Tooltip("挤兑重量")]
    public float CrowdWeight = 1.0f;

    public virtual void Init(PlayMakerFSM fsm)
    {

    }
}
