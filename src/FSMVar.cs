/*
 * Key names for state-machine variables: v_ local names grouped by prefix (AI, skill, hit,
 * formula, item) and two g_ global names. Several constants share one value, so they address the
 * same variable.
 */
using UnityEngine;

public class FsmLocVar
{
    public const string AI_Target = "v_target";
    public const string AI_TalkDis = "v_TalkDis";
    public const string AI_WalkSpeed = "v_WalkSpeed";
    public const string AI_RunSpeed = "v_RunSpeed";
    public const string AI_PatrolRadius = "v_PatrolRadius";
    public const string AI_AlertRadius = "v_AlertRadius";
    public const string AI_ElusionRadius = "v_ElusionRadius";
    public const string AI_AttakDis = "v_AttakDis";
    public const string AI_Skill1Dis = "v_Skill1Dis";
    public const string AI_Skill2Dis = "v_Skill2Dis";
    public const string AI_Skill3Dis = "v_Skill3Dis";
    public const string AI_LostDis = "v_LostDis";

    public const string SK_Caster = "v_caster";
    public const string SK_CasterSkill = "v_casterskill";
    /// <summary>
    /// Same value as AI_Target and ITEM_Target.
    /// </summary>
    public const string SK_Target = "v_target";
    public const string SK_Distance = "v_distance";

    public const string HT_Wounded = "v_wounded";
    public const string HT_Killer = "v_killer";

    //炼药系统
    public const string FM_Formula = "v_Formula";
    /// <summary>
    /// Same value as ITEM_Self; both refer to v_Item.
    /// </summary>
    public const string FM_NeedMat = "v_Item";
    public const string FM_Score = "v_Score";
    public const string FM_Waiting = "v_Waiting";
    public const string FM_PanZi = "v_SelPanZi";
    public const string FM_Button = "v_YaoCaiButton";
    
    //Item
    public const string ITEM_User = "v_User";
    public const string ITEM_Self = "v_Item";
    public const string ITEM_Target = "v_target";
}

public class FsmGlbVar
{
    /// <summary>
    /// Globals use the g_ prefix, which keeps them apart from the v_ local names above.
    /// </summary>
    public const string G_CurPlayer = "g_CurPlayer";
    public const string G_MainCamera = "g_MainCam";
}
