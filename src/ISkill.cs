/*
 * Base component for a skill entry. It holds an id, name, icon, main type and a text body, and
 * builds Unity rich-text labels from the name and main type. For 招式 entries it opens a menu whose
 * first choice sends OnSkillShortcut up the hierarchy, and each subclass supplies its own tip text
 * through GetTip.
 */
using UnityEngine;
using System;

public abstract 
class ISkill : MonoBehaviour
{
    private static Action ep;

    public enum MainType
    {
        招式 = 0,
        心法 = 1,
        领悟 = 2
    }

    public enum SlotType
    {
        /// <summary>
        /// 无 at -1 lies outside the slot values 0 to 7.
        /// </summary>
        无          = -1,
        普攻          = 0,                // 普攻         
        集气          = 1,                // 集气
        腾挪          = 2,                // 腾挪
        技能1         = 3,                // 技能1
        技能2         = 4,                // 技能2
        技能3         = 5,                // 技能3
        XP技         = 6,                // XP技
        法宝技        = 7,
        /// <summary>
        /// Weapon shares value 0 with 普攻, so both names are the same slot and code holding a 0
        /// cannot tell which name was used.
        /// </summary>
        Weapon        = 普攻
    }

    [Header("基础属性")]
    public int                      m_ID;                       // 这个与buff等是相同的，不能随便修改

    public string                   m_SkillName;                // 名称

    // 图标
    public UnityEngine.Sprite       m_Icon;

    // 名称
    public string                   Name              { get { return m_SkillName; } }

    // 类型
    public MainType                 m_MainType = MainType.招式;
    
    // 编号
    public int                      ID              { get { return m_ID; } }

    // 图标
    public Sprite                   Icon            { get { return m_Icon; } }

    [TextArea(10, 15)]
    public string                   Content = "伙计们，难道不想说点儿啥？";

    public string GetColorMainType()
    {
        switch(m_MainType)
        {
            // The plain type text from GetClearMainType is wrapped in a colour tag, so 心法 becomes
            // <color=orange>心法</color>; the default branch is reached only by a value cast from an
            // int outside the three members.
            case MainType.招式: return "<color=magenta>" + GetClearMainType() + "</color>";
            case MainType.心法: return "<color=orange>" + GetClearMainType() + "</color>";
            case MainType.领悟: return "<color=purple>" + GetClearMainType() + "</color>";
            default: return "未知！";
        }
    }
    
    public string GetClearMainType()
    {
        switch(m_MainType)
        {
            case MainType.招式: return "招式";
            case MainType.心法: return "心法";
            case MainType.领悟: return "领悟";
            default: return "未知！";
        }
    }

    // 品质颜色
    public string GetColorName()
    {
        return "『<color=red>" + m_SkillName + "</color>·" + GetColorMainType() + "』";
    }

    // 灰色
    public string GetGreyName()
    {
        // The whole label sits in one grey tag and uses the uncoloured type text, so no inner
        // colour tag overrides the grey.
        return "<color=grey>『" + m_SkillName + "·" + GetClearMainType() + "』</color>";
    }

    public bool GetValid(Player p)
    {
        return true;
    }

    // 对话框
    public void ConfirmBox(GameObject go)
    {
        switch (m_MainType)
        {
            case MainType.招式:
                // Only 招式 opens a menu; the two actions pair with the two labels by index, and the
                // cancel action does nothing.
                ResMgr.MenuBox(
                    new string[]{ "放入快捷栏", "取消"},
                    new Action[]{
                        delegate
                        {
                            go.SendMessageUpwards("OnSkillShortcut", this);
                        },
                        delegate
                        {
                            
                        }
                    }, false);
                break;
        }
    }

    public abstract string GetTip();
}
