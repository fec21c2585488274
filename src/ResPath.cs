/*
 * Absolute paths to UI panel prefabs and manager assets, built on Application.dataPath and
 * evaluated once at type initialization. They are in the form ResLoader.Load takes, which keeps
 * only the part after Resources/ up to the first dot, so the prefix before Resources/ does not
 * change what loads.
 */
using UnityEngine;
public class ResPath
{
    /// <summary>
    /// E.g. this one loads as Panels/UIRoot. Because these initializers read Application.dataPath,
    /// the first access to ResPath must come from a context where Unity allows that call, such as
    /// the main thread.
    /// </summary>
    public static readonly string UI_Root = Application.dataPath + "/Resources/Panels/UIRoot.prefab";
    public static readonly string UI_FacePlane = Application.dataPath + "/Resources/Panels/FacePlane.prefab";
    public static readonly string Scene_UIRoot = Application.dataPath + "/Resources/Panels/SceneUIRoot.prefab";

    /// <summary>
    /// Files under Other/ load as Other/ plus the file name; the type requested from ResLoader, not
    /// the .prefab or .asset extension, decides what comes back.
    /// </summary>
    public static readonly string Mgr_SoundMgrPath = Application.dataPath + "/Resources/Other/SoundMgr.prefab";
    public static readonly string Mgr_SolidDataPath = Application.dataPath + "/Resources/Other/SolidData.asset";
    public static readonly string Mgr_BGMDataPath = Application.dataPath + "/Resources/Other/BGMData.asset";
    public static readonly string Mgr_CollectSetPath = Application.dataPath + "/Resources/Other/CollectSet.asset";
    /// <summary>
    /// File names differ from field names here, e.g. Mgr_ItemPath points at ItemMgr; renaming an
    /// asset means editing the string, not the field.
    /// </summary>
    public static readonly string Mgr_ItemPath = Application.dataPath + "/Resources/Other/ItemMgr.asset";
    public static readonly string Mgr_PlayerPath = Application.dataPath + "/Resources/Other/PlayerMgr.asset";
    public static readonly string Mgr_SkillPath = Application.dataPath + "/Resources/Other/SkillMgr.asset";
    public static readonly string Mgr_BufferPath = Application.dataPath + "/Resources/Other/BufferMgr.asset";

    /// <summary>
    /// Each path must name a file inside the Resources folder for Resources.Load to find it in a
    /// build.
    /// </summary>
    public static readonly string UI_PanelPath_Login = Application.dataPath + "/Resources/Panels/LoginPanel.prefab";
    public static readonly string UI_PanelPath_RollTip = Application.dataPath + "/Resources/Panels/RollTip.prefab";
    public static readonly string UI_PanelPath_AttrRollTip = Application.dataPath + "/Resources/Panels/AttrRollTip.prefab";

    /// <summary>
    /// Four talk panels named for four corners, loaded as Panels/TalkLeftTop and so on.
    /// </summary>
    public static readonly string UI_PanelPath_TalkLeftTop = Application.dataPath + "/Resources/Panels/TalkLeftTop.prefab";
    public static readonly string UI_PanelPath_TalkLeftBottom = Application.dataPath + "/Resources/Panels/TalkLeftBottom.prefab";
    public static readonly string UI_PanelPath_TalkRightTop = Application.dataPath + "/Resources/Panels/TalkRightTop.prefab";
    public static readonly string UI_PanelPath_TalkRightBottom = Application.dataPath + "/Resources/Panels/TalkRightBottom.prefab";
    public static readonly string UI_PanelPath_GUIDE = Application.dataPath + "/Resources/Panels/GuidePanel.prefab";
    public static readonly string UI_PanelPath_DCLevel = Application.dataPath + "/Resources/Panels/DCLevelPanel.prefab";
    public static readonly string UI_PanelPath_Trade = Application.dataPath + "/Resources/Panels/TradePanel.prefab";
    public static readonly string UI_PanelPath_QTE = Application.dataPath + "/Resources/Panels/QTEPanel.prefab";

    /// <summary>
    /// The MainSys field loads Panels/MainSystemPanel; the field name is shorter than the file
    /// name.
    /// </summary>
    public static readonly string UI_PanelPath_MainStatus = Application.dataPath + "/Resources/Panels/MainStatusPanel.prefab";
    public static readonly string UI_PanelPath_MainBag = Application.dataPath + "/Resources/Panels/MainBagPanel.prefab";
    public static readonly string UI_PanelPath_MainSkill = Application.dataPath + "/Resources/Panels/MainSkillPanel.prefab";
    public static readonly string UI_PanelPath_MainEquip = Application.dataPath + "/Resources/Panels/MainEquipPanel.prefab";
    public static readonly string UI_PanelPath_MainTeam = Application.dataPath + "/Resources/Panels/MainTeamPanel.prefab";
    public static readonly string UI_PanelPath_MainSys = Application.dataPath + "/Resources/Panels/MainSystemPanel.prefab";

    public static readonly string UI_PanelPath_CenterTip = Application.dataPath + "/Resources/Panels/CenterTipPanel.prefab";
    public static readonly string UI_PanelPath_Skill = Application.dataPath + "/Resources/Panels/SkillPanel.prefab";
    public static readonly string UI_PanelPath_XPSkill = Application.dataPath + "/Resources/Panels/XPSkillPanel.prefab";
    public static readonly string UI_PanelPath_Record = Application.dataPath + "/Resources/Panels/RecordPanel.prefab";
    public static readonly string UI_PanelPath_Die = Application.dataPath + "/Resources/Panels/DiePanel.prefab";
    public static readonly string UI_PanelPath_Role = Application.dataPath + "/Resources/Panels/RolePanel.prefab";
    /// <summary>
    /// Loads Panels/JoyPanel, not a file named after the field.
    /// </summary>
    public static readonly string UI_PanelPath_Joystick = Application.dataPath + "/Resources/Panels/JoyPanel.prefab";
    public static readonly string UI_PanelPath_ScrollText = Application.dataPath + "/Resources/Panels/ScrollTextPanel.prefab";
    public static readonly string UI_PanelPath_ScenePoem = Application.dataPath + "/Resources/Panels/ScenePoem.prefab";
    public static readonly string UI_PanelPath_SceneName = Application.dataPath + "/Resources/Panels/SceneName.prefab";
    public static readonly string UI_PanelPath_PersonPoem = Application.dataPath + "/Resources/Panels/PersonPoem.prefab";
    public static readonly string UI_PanelPath_Curtain = Application.dataPath + "/Resources/Panels/CurtainPanel.prefab";
    public static readonly string UI_PanelPath_MoneyRoll = Application.dataPath + "/Resources/Panels/MoneyRoll.prefab";
    public static readonly string UI_PanelPath_Combo = Application.dataPath + "/Resources/Panels/ComboPanel.prefab";
    public static readonly string UI_PanelPath_Bubble = Application.dataPath + "/Resources/Panels/BubblePanel.prefab";
    /// <summary>
    /// A panel file name must contain no dot before its extension, or the resolved path ends early.
    /// </summary>
    public static readonly string UI_PanelPath_XXPopo = Application.dataPath + "/Resources/Panels/XXPopoPanel.prefab";

    /// <summary>
    /// Each of these still resolves as Panels/ plus the file name without .prefab.
    /// </summary>
    public static readonly string UI_PanelPath_MenuBox = Application.dataPath + "/Resources/Panels/MenuBox.prefab";
    public static readonly string UI_PanelPath_YaoCai = Application.dataPath + "/Resources/Panels/YaoCaiPanel.prefab";
    public static readonly string UI_PanelPath_YaoGuan = Application.dataPath + "/Resources/Panels/YaoGuanPanel.prefab";
}
