/*
 * Inspector data for NPCs. After ActorData's own setup, Init hands talk distance, walk speed,
 * patrol radius and run speed to the PlayMaker FSM as the local floats v_TalkDis, v_WalkSpeed,
 * v_PatrolRadius and v_RunSpeed.
 */
using UnityEngine;
using HutongGames.PlayMaker;

/// <summary>
/// NPC数据
/// </summary>
public class NpcData : ActorData
{
    [Header("NPC属性")]
    /// <summary>
    /// 对话距离
    /// </summary>
    [Tooltip("走路速度")]
    public float TalkDis = 3.0f;
    /// <summary>
    /// 行走速度
    /// </summary>
    [Tooltip("走路速度")]
    public float WalkSpeed = 5.0f;
    /// <summary>
    /// 巡逻半径
    /// </summary>
    [Tooltip("巡逻半径(以设定点为中心)")]
    public float PatrolRadius = 3.0f;
    /// <summary>
    /// 跑步速度
    /// </summary>
    [Tooltip("跑步速度")]
    public float RunSpeed = 8.0f;

    public override void Init(PlayMakerFSM fsm)
    {
        // Runs first, so these four values overwrite any FSM float of the same name that the base
        // Init sets.
        base.Init(fsm);
        BaseFun.SetLocalFloat(fsm, "v_TalkDis", TalkDis);
        BaseFun.SetLocalFloat(fsm, "v_WalkSpeed", WalkSpeed);
        BaseFun.SetLocalFloat(fsm, "v_PatrolRadius", PatrolRadius);
        BaseFun.SetLocalFloat(fsm, "v_RunSpeed", RunSpeed);
    }
}
