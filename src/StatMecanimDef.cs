/*
 * Name tables for state machines, a function key, tags, scenes and animation states, plus a fixed
 * keyboard layout for player controls exposed through read-only static properties.
 */
using UnityEngine;

public class FSMName
{
    public const string PlayerAI = "PlayerAI";
    public const string NpcAI = "NpcAI";
    public const string MonsterAI = "MonsterAI";
}
public class FunKey
{
    public const string CamHitAlpha = "CamHitAlpha";
}
public class JoyKey
{
    /// <summary>
    /// Private compile-time bindings read through the lower-case properties below, so remapping a
    /// control means editing these values.
    /// </summary>
    private const KeyCode Left = KeyCode.A;
    private const KeyCode Right = KeyCode.D;
    private const KeyCode Up = KeyCode.W;
    private const KeyCode Down = KeyCode.S;
    private const KeyCode PuGong = KeyCode.K;
    private const KeyCode Roll = KeyCode.J;
    private const KeyCode Skill1 = KeyCode.L;
    private const KeyCode Skill2 = KeyCode.H;
    private const KeyCode FaBao = KeyCode.U;
    private const KeyCode JieYao = KeyCode.I;
    private const KeyCode Drug = KeyCode.O;
    private const KeyCode Switch = KeyCode.M;
    /// <summary>
    /// Skill3 sits on Z and XPSkill on X, apart from Skill1 on L and Skill2 on H.
    /// </summary>
    private const KeyCode Skill3 = KeyCode.Z;
    private const KeyCode XPSkill = KeyCode.X;
    private const KeyCode Darts = KeyCode.C;

    public static KeyCode left { get { return Left; } }
    public static KeyCode right { get { return Right; } }
    public static KeyCode up { get { return Up; } }
    public static KeyCode down { get { return Down; } }
    /// <summary>
    /// swrole returns the Switch key, M.
    /// </summary>
    public static KeyCode swrole { get { return Switch; } }
    public static KeyCode roll { get { return Roll; } }
    public static KeyCode pugong { get { return PuGong; } }
    public static KeyCode xp { get { return XPSkill; } }
    public static KeyCode skill1 { get { return Skill1; } }
    public static KeyCode skill2 { get { return Skill2; } }
    public static KeyCode skill3 { get { return Skill3; } }
    public static KeyCode drug { get { return Drug; } }
    public static KeyCode darts { get { return Darts; } }
    public static KeyCode jieyao { get { return JieYao; } }
    public static KeyCode fabao { get { return FaBao; } }

    /// <summary>
    /// Returns its argument unchanged: KeyCode.K in gives KeyCode.K out.
    /// </summary>
    public static KeyCode transKey(KeyCode key)
    {
        return key;
    }
}
public class TagDef
{
    /// <summary>
    /// Unlike the other tables these are non-readonly static fields, so any code can reassign a tag
    /// name at runtime.
    /// </summary>
    public static string Monster = "Monster";
    public static string Player = "Player";
    public static string NPC = "NPC";
    public static string ImageEffect = "ImageEffect";
}
public class SceneName
{
    public const string Login = "Login";
    /// <summary>
    /// NewGame maps to the scene named demo.
    /// </summary>
    public const string NewGame = "demo";
}
public class AniState
{
    /// <summary>
    /// Values here are lower-case, unlike the other tables' constants.
    /// </summary>
    public const string IDLE = "idle";
    public const string HIT = "hit";
    public const string HITFLY = "hitfly";
    public const string DIE = "die";
}
