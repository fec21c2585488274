/*
 * Inspector data for a playable character: move speed, auto-target range, skill slots, UI art,
 * biography text, and a table of skills learned at set levels. OnLevelUp goes through that table
 * and grants, with a center tip, every entry whose level equals the player's current level and
 * whose skill the player does not have yet.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;

/// <summary>
/// 角色数据
/// </summary>
public class PlayerData : ActorData
{
    [Header("Player属性")]
    /// <summary>
    /// 移动速度
    /// </summary>
    [Tooltip("玩家移动速度")]
    public float Speed = 5.0f;
    /// <summary>
    /// 智能找怪范围
    /// </summary>
    [Tooltip("智能找怪范围")]
    public float smartFindDis = 6.0f;
    /// <summary>
    /// 属性
    /// </summary>
    ItemData.iStatus ID;

    [Tooltip("集气技能")]
    public SkillNode skillJiQi;
    [Tooltip("集气攻击")]
    public SkillNode skillJiQiAttack;
    [Tooltip("普攻")]
    public SkillNode skillPuGong;
    [Tooltip("翻滚")]
    public SkillNode skillRoll;
    [Tooltip("技能1")]
    public SkillNode skill1;
    [Tooltip("技能2")]
    public SkillNode skill2;
    [Tooltip("技能2")]
    public SkillNode skill3;
    [Tooltip("XP技能")]
    public SkillNode skillXP;
    /// <summary>
    /// Each entry pairs a level (levle) with the skill granted on reaching it.
    /// </summary>
    public Node[] levelupSkill;

    [Tooltip("限定的交互对象表情")]
    public Material interactFace;

    [Tooltip("XP技眼睛贴图")]
    public Texture xpEyeTexture;
    [Tooltip("RolePanel中的头像. 若需要动态的，可改为Material")]
    public Sprite headImage;
    [Tooltip("ui面板中的模型")]
    public GameObject uiModel;
    [Tooltip("人物传记")]
    [TextArea(5, 20)]
    public string biography;
    /// <summary>
    /// 升级技能
    /// </summary>
    [System.Serializable]
    public struct Node
    {
        public int levle;
        public SkillNode skill;
    }

    public void OnLevelUp(Player p)
    {
        foreach (Node n in levelupSkill)
        {
            // Only an exact level match counts, so a jump from 3 to 5 grants only level-5 entries.
            // The Exist check keeps a repeated call at the same level from granting the skill
            // twice.
            if (p.m_CurAttr.level == n.levle && !p.m_Skill.Exist(n.skill.m_ID))
            {
                ResMgr.ShowCenterTip("习得" + BaseFun.GetCenterTip(n.skill), 5.0f, true);
                p.m_Skill.SkillGet(n.skill, true);
            }
        }
    }
}
