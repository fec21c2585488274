/*
 * Declares the enumerations, interfaces and one serializable struct that the rest of the game
 * shares. These cover actor states ordered by numeric value, attribute and difficulty lists ending
 * in a Count entry, bind points, event ids and UI contracts. Several enums give two names to one
 * value. Because of this, a switch over such an enum cannot list both aliases as cases, and
 * turning the value back into a name may yield either one.
 */
using System;
using UnityEngine;

/// <summary>
/// The values are spaced apart so states compare numerically; Empty sits below Idle at -1.
/// </summary>
public enum AState
{
    Empty = -1,
    Idle = 0,
    Walk = 5,
    Run = 10,
    // Thresholds: <= BaseLine moves freely, < Inter may attack and roll, < Hurt may cast XP,
    // >= MagicSkill is kept while the animator is frozen.
    BaseLine = 15,
    Sing = 20,
    BackSing = 30,
    PickUp = 35,
    Hit = 40,
    Cast = 50,
    Inter = 55,
    Roll = 60,
    XP = 70,
    Hurt = 75,
    Stun = 80,
    HitFly = 90,
    Jump = 92,
    LockFrame = 95,
    MagicSkill = 97,
    Die = 100,
    Born = 110,
}

public enum AttrType
{
    生命,
    五行,
    武术,
    防御,
    命中,
    身法,
    吉运,
    灵力,
    悟性,
    生命上限,
    /// <summary>
    /// Count takes the value 10, one past the last attribute.
    /// </summary>
    Count,
}

public enum BindPoint
{
    None,
    BP_Buff,
    BP_Step,
    BP_Head,
    BP_Spine,
    BP_L_Hand,
    BP_R_Hand,
    BP_R_Weapon,
    BP_L_Foot,
    BP_R_Foot,
    BP_Fire,
    BP_Top,
    BP_Weapon,
    BP_Hurt,
    BP_Pos,
    /// <summary>
    /// BP_Non is an alias with the same value as None (0), not a separate point.
    /// </summary>
    BP_Non = None,
}

public enum DC
{
    Easy,
    Normal,
    Hard,
    Inferno,
    /// <summary>
    /// Count is 4, one past Inferno.
    /// </summary>
    Count,
}

public enum DevType
{
    None,
    武器,
    法宝,
    技能,
}

/// <summary>
/// Serializable lets Unity store the ID and Exp pair in inspector fields and assets.
/// </summary>
[Serializable]
public struct DevelopAttr
{
    public int ID;
    public int Exp;
}

public enum EquipBuffType
{
    普攻,
    技能,
    /// <summary>
    /// Weapon and 自己 share 普攻's value 0, and Fabao shares 技能's value 1, so the enum has only two
    /// distinct values.
    /// </summary>
    Weapon = 普攻,
    Fabao = 技能,
    自己 = 普攻,
}

public enum ExpType
{
    战斗经验,
    采集经验,
    挖矿经验,
    背击经验,
    /// <summary>
    /// Fight is an alias of the first member, value 0.
    /// </summary>
    Fight = 战斗经验,
}

public enum FFType
{
    SmartMatch,
    ByEnemy,
    ByPoison,
    ByPlayer,
    ByFriend,
    ByBack,
    ByMustKill,
    Null,
}

public enum FadeInOutStatus
{
    In,
    Out,
    InOut,
    In_OutAfterCollision,
    InAfterCollision,
    OutAfterCollision,
    InOutAfterCollision,
}

public enum FunEvent
{
    无 = 0,
    /// <summary>
    /// Values are explicit and of both signs; 测试场景 and 故事开始 are both 10000.
    /// </summary>
    禁止存档 = -1,
    换人 = -12,
    暗器 = -13,
    普攻 = -14,
    翻滚 = -15,
    技能1 = -16,
    技能2 = -17,
    技能3 = -18,
    XP技能 = -19,
    集气 = -20,
    聚宝盆 = -23,
    法宝技 = -24,
    制药开始 = 1,
    炼丹开始 = 10,
    烹茶开始 = 20,
    酿酒开始 = 30,
    吃药 = 90,
    室内 = 91,
    吃解药 = 92,
    环境_夜晚 = 100,
    环境_下雨 = 101,
    传送阵开始 = 900,
    故事开始 = 10000,
    测试场景 = 10000,
    第一场景 = 11000,
    故事结束 = 1000000,
}

public enum HitBackType
{
    冲击方向,
    目标向量,
    冲击切向,
    反目标向量,
    /// <summary>
    /// This alias has the value 0, the same as the first member.
    /// </summary>
    攻击者正前方 = 冲击方向,
}

public interface IPage
{
    void Hide();
    void Show();
}

public interface IView
{
    void Init(Transform tr);
    void SetData(Player p);
}

public enum MB_Style
{
    MB_None,
    MB_OKCancel,
}

public enum MaskBit
{
    Destroy,
    Sail,
    RollTip,
    CenterTip,
}

public enum QuestType
{
    主线,
    修炼,
    传说,
    史诗,
    支线,
    侠义,
}

public enum RandomMoveCoordinates
{
    None,
    XY,
    XZ,
    YZ,
    XYZ,
}

public enum SpeState
{
    无 = -1,
    冰冻 = 0,
    定身 = 1,
    封印 = 2,
    石化 = 3,
    眩晕 = 4,
    混乱 = 5,
    中毒 = 6,
    迷恋 = 7,
    死亡 = 8,
    食物 = 9,
    缩小 = 10,
}

public enum TarType
{
    none,
    attacking,
    smart,
    resume,
}
