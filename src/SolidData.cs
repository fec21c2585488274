/*
 * Defines the asset that ResMgr.Init loads from ResPath.Mgr_SolidDataPath. It holds prefabs for
 * floating combat text and for effects, a shader for see-through camera occlusion, and element
 * icons, all assigned in the Inspector; the Header and Tooltip attributes affect only the
 * Inspector.
 */
using UnityEngine;

public class SolidData : ScriptableObject
{
    public string 注释;

	[Header("飘字配置")]
	[Tooltip("玩家对目标造成的伤害")]
	public GameObject byPlayer;
	[Tooltip("队友对目标造成的伤害")]
	public GameObject byFriend;
	[Tooltip("怪物造成的伤害")]
	public GameObject byEnemy;
	[Tooltip("毒造成的伤害")]
	public GameObject byPoison;
	[Tooltip("闪避")]
	public GameObject miss;
	[Tooltip("免疫")]
	public GameObject mianyi;
    [Tooltip("暴击")]
    public GameObject baoji;
    [Tooltip("必杀")]
    public GameObject bisha;
    [Tooltip("加血")]
    public GameObject jiaxue;

	[Header("特效配置")]
	[Tooltip("飞SP特效")]
	public GameObject uie_FlySP;
	[Tooltip("XP技能面板特效")]
	public GameObject uie_xp;
	[Tooltip("升级特效")]
	public GameObject ote_levelup;
	[Tooltip("切换角色时的受身特效")]
	public GameObject ote_switchrole;
    [Tooltip("复活特效")]
    public GameObject ote_relive;
    [Tooltip("摄像机掩码")]
    public GameObject uie_cammask;
    [Tooltip("摄像机穿透时的半透明Shader")]
    public Shader alphaShader;

	/// <summary>
	/// Seven entries is only the default size; the size stored in the asset replaces it.
	/// </summary>
	[Tooltip("五行属性图标")]
	public Sprite[] wxIcon = new Sprite[7];
}
