/*
 * Tracks a player's skills: nine equipped slots, three lists of owned skills grouped by main type,
 * and a per-skill development counter keyed by skill ID. SetData fills the slots and lists either
 * from a saved ID list or from the owner's default data, and GetData writes them back in the same
 * layout. SkillGet records a newly owned skill and, when asked, equips it into an empty slot or
 * casts it. AddDevelop grows a skill's counter and grants its follow-up skill once the counter
 * reaches the maximum. Init must run before any other method, since it creates the collections
 * they all use.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class Skill
{
    /// <summary>
    /// Slot fields; their order matches indices 0 to 8 of the ID list read by SetData and written
    /// by GetData.
    /// </summary>
    private SkillNode m_PuGong;
    private SkillNode m_JiQi;
    private SkillNode m_JQAttack;
    private SkillNode m_Roll;
    private SkillNode m_Skill1;
    private SkillNode m_Skill2;
    private SkillNode m_Skill3;
    private SkillNode m_XPSkill;
    private SkillNode m_FabaoSkill;
    /// <summary>
    /// Set by Init; SetData's fallback reads default skills from its data, and auto-applied passive
    /// skills are cast on its gameObject.
    /// </summary>
    private Player _owner;

    public SkillNode pugong { get { return m_PuGong; } }
    public SkillNode jiqi { get { return m_JiQi; } }
    public SkillNode jiqiatk { get { return m_JQAttack; } }
    public SkillNode roll { get { return m_Roll; } }
    public SkillNode skill1 { get { return m_Skill1; } }
    public SkillNode skill2 { get { return m_Skill2; } }
    public SkillNode skill3 { get { return m_Skill3; } }
    public SkillNode xpskill { get { return m_XPSkill; } }
    public SkillNode fabaoSkill { get { return m_FabaoSkill; } }
    //-----------------------------------------
    public List<SkillNode> zsList{ get; private set; }
    /// <summary>
    /// Together with zsList, these hold owned skills, each placed by its m_MainType in SkillGet;
    /// equipped skills also appear here, and the same skill can be listed twice because SkillGet
    /// does not check for it.
    /// </summary>
    public List<SkillNode> xfList{ get; private set; }
    public List<SkillNode> lwList{ get; private set; }
    //-----------------------------------------
    public Dictionary<int, int> skillDevAttrs { get; private set; }        //技能发展度


    /// <summary>
    /// 初始化角色技能
    /// </summary>
    public void Init(Player p)
    {
        // Calling Init again discards owned skills and development values but leaves the slot
        // fields as they were.
        _owner = p;
        zsList = new List<SkillNode>();
        xfList = new List<SkillNode>();
        lwList = new List<SkillNode>();
        skillDevAttrs = new Dictionary<int, int>();
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetData(List<int> skIDs, List<DevelopAttr> skDevelops)
    {
        // A null development list keeps the existing values; a non-null one replaces them, and a
        // repeated ID in it makes Dictionary.Add throw.
        if (skDevelops != null)
        {
            skillDevAttrs.Clear();
            skDevelops.ForEach(x => { skillDevAttrs.Add(x.ID, x.Exp); });
        }
        // The lists are rebuilt on every call, so each skill passed through SkillGet below is
        // added to empty lists rather than to old contents.
        zsList.Clear();
        xfList.Clear();
        lwList.Clear();

        if (skIDs != null)
        {
            for (int i = 0; i < skIDs.Count; i++)
            {
                // Every ID goes through SkillGet, so both the slot entries and the unequipped
                // skills that GetData appends after them land in the owned lists; entries past
                // index 8 are owned but not slotted.
                SkillNode skill = ResMgr.QuerySkill(skIDs[i]);
                SkillGet(skill);

                // Slots whose index is beyond the end of skIDs keep whatever they held before this
                // call.
                switch (i)
                {
                    case 0: m_PuGong = skill; break;
                    case 1: m_JiQi = skill; break;
                    case 2: m_JQAttack = skill; break;
                    case 3: m_Roll = skill; break;
                    case 4: m_Skill1 = skill; break;
                    case 5: m_Skill2 = skill; break;
                    case 6: m_Skill3 = skill; break;
                    case 7: m_XPSkill = skill; break;
                    case 8: m_FabaoSkill = skill; break;
                    default: break;
                }
            }
        }
        else
        {
            // Without saved IDs the slots come from the owner's default data; the charge attack is
            // slotted but not passed to SkillGet, and SkillGet returns at once for the null
            // m_FabaoSkill.
            m_PuGong = _owner.data.skillPuGong;
            SkillGet(m_PuGong);
            m_JiQi = _owner.data.skillJiQi;
            m_JQAttack = _owner.data.skillJiQiAttack;
            SkillGet(m_JiQi);
            m_Roll = _owner.data.skillRoll;
            SkillGet(m_Roll);
            m_Skill1 = _owner.data.skill1;
            SkillGet(m_Skill1);
            m_Skill2 = _owner.data.skill2;
            SkillGet(m_Skill2);
            m_Skill3 = _owner.data.skill3;
            SkillGet(m_Skill3);
            m_XPSkill = _owner.data.skillXP;
            SkillGet(m_XPSkill);
            //法宝技能不自动装载
            m_FabaoSkill = null;
            SkillGet(m_FabaoSkill);
        }
    }

    /// <summary>
    /// 获取数据
    /// </summary>
    public List<int> GetData()
    {
        // Layout: nine slot IDs with -1 for an empty slot, then each owned skill not equipped.
        // Example: m_PuGong has ID 101, the other slots are empty, and zsList holds 101 and 205,
        // giving [101, eight -1 entries, 205]; 101 is not repeated because NotEquipSkill filters
        // it out.
        List<int> list = new List<int>();
        list.Add(m_PuGong ? m_PuGong.m_ID : -1);
        list.Add(m_JiQi ? m_JiQi.m_ID : -1);
        list.Add(m_JQAttack ? m_JQAttack.m_ID : -1);
        list.Add(m_Roll ? m_Roll.m_ID : -1);
        list.Add(m_Skill1 ? m_Skill1.m_ID : -1);
        list.Add(m_Skill2 ? m_Skill2.m_ID : -1);
        list.Add(m_Skill3 ? m_Skill3.m_ID : -1);
        list.Add(m_XPSkill ? m_XPSkill.m_ID : -1);
        list.Add(m_FabaoSkill ? m_FabaoSkill.m_ID : -1);

        zsList.ForEach(x => { if (NotEquipSkill(x)) list.Add(x.m_ID); });
        xfList.ForEach(x => { if (NotEquipSkill(x)) list.Add(x.m_ID); });
        lwList.ForEach(x => { if (NotEquipSkill(x)) list.Add(x.m_ID); });
        
        return list;
    }
    /// <summary>
    /// Returns false when sk's ID matches the ID of any filled slot, so two different SkillNode
    /// objects with the same ID count as equipped; a null sk returns true.
    /// </summary>
    private bool NotEquipSkill(SkillNode sk)
    {
        if (m_PuGong && sk && m_PuGong.m_ID == sk.m_ID)
            return false;
        if (m_JiQi && sk && m_JiQi.m_ID == sk.m_ID)
            return false;
        if (m_JQAttack && sk && m_JQAttack.m_ID == sk.m_ID)
            return false;
        if (m_Roll && sk && m_Roll.m_ID == sk.m_ID)
            return false;
        if (m_Skill1 && sk && m_Skill1.m_ID == sk.m_ID)
            return false;
        if (m_Skill2 && sk && m_Skill2.m_ID == sk.m_ID)
            return false;
        if (m_Skill3 && sk && m_Skill3.m_ID == sk.m_ID)
            return false;
        if (m_XPSkill && sk && m_XPSkill.m_ID == sk.m_ID)
            return false;
        if (m_FabaoSkill && sk && m_FabaoSkill.m_ID == sk.m_ID)
            return false;
        return true;
    }

    ///***********************发展度***********************/
    /// <summary>
    /// 技能发展是否满
    /// </summary>
    private bool IsDevelopFinish(SkillNode sk)
    {
        // A skill with no entry reads as 0, so a skill whose m_DevelopMax is 0 or less counts as
        // finished from the start.
        int devel = QueryDevelop(sk.m_ID);
        return devel >= sk.m_DevelopMax;
    }

    /// <summary>
    /// 获取发展度数据
    /// </summary>
    public List<DevelopAttr> GetDevelopData()
    {
        // Builds new DevelopAttr objects, so edits to the returned list do not change
        // skillDevAttrs; the order follows the dictionary's enumeration.
        List<DevelopAttr> datas = new List<DevelopAttr>();
        foreach (var data in skillDevAttrs)
        {
            DevelopAttr attr = new DevelopAttr();
            attr.ID = data.Key;
            attr.Exp = data.Value;
            datas.Add(attr);
        }
        return datas;
    }

    /// <summary>
    /// 增加发展度
    /// </summary>
    /// <param name="sk">要提升某个技能</param>
    /// <param name="dev">提升的数值</param>
    public void AddDevelop(SkillNode sk, int dev)
    {
        // Once a skill is finished, further calls do nothing, so the follow-up skill below is
        // granted only on the call that reaches the maximum.
        if (dev > 0 && sk != null && !IsDevelopFinish(sk))
        {
            if (skillDevAttrs.ContainsKey(sk.m_ID))
            {
                // Existing values are capped at m_DevelopMax: with max 100, stored 90 and dev 30,
                // the result is 100.
                skillDevAttrs[sk.m_ID] = Mathf.Min(skillDevAttrs[sk.m_ID] + dev, sk.m_DevelopMax);
            }
            else
            {
                skillDevAttrs.Add(sk.m_ID, dev);
            }
            SkillNode next = sk.m_DevelopSkill;
            if (IsDevelopFinish(sk) && next)
            {
                // Granting goes through the owner's m_Skill with auto-apply on, so the new skill
                // is either equipped into an empty slot or cast, depending on its main type.
                _owner.m_Skill.SkillGet(next, true);
                ResMgr.ShowCenterTip("习得" + BaseFun.GetCenterTip(next), 5f, true, false, TextAnchor.MiddleCenter);
            }
        }
    }
    public int QueryDevelop(int id)
    {
        // Unknown IDs read as 0.
        if (skillDevAttrs.ContainsKey(id))
            return skillDevAttrs[id];
        return 0;
    }

    /// <summary>
    /// 技能装载系统
    /// </summary>
    public void CutIn(SkillNode sn)
    {
        // The charge attack slot has no case here, so CutIn never fills it.
        switch (sn.m_Type)
        {
            // CutIn overwrites the slot whatever it held and does not add sn to the owned lists;
            // sn must be non-null, since its m_Type is read first.
            case ISkill.SlotType.普攻: m_PuGong = sn; break;
            case ISkill.SlotType.集气: m_JiQi = sn; break;
            case ISkill.SlotType.腾挪: m_Roll = sn; break;
            case ISkill.SlotType.技能1: m_Skill1 = sn; break;
            case ISkill.SlotType.技能2: m_Skill2 = sn; break;
            case ISkill.SlotType.技能3: m_Skill3 = sn; break;
            case ISkill.SlotType.XP技: m_XPSkill = sn; break;
            case ISkill.SlotType.法宝技:
                m_FabaoSkill = sn;
                if (m_FabaoSkill)
                    m_FabaoSkill.Init();
                break;
            default: break;
        }
    }
    public void TakeOut(ISkill.SlotType type)
    {
        // Only the slot is emptied; the skill stays in its owned list, so GetData then lists it
        // among the unequipped skills.
        ClearSlot(type);
    }
    public bool Exist(int id)
    {
        // Only the owned lists are searched, comparing by ID; a skill placed by CutIn alone is not
        // found.
        foreach (var sk in zsList)
            if (sk.m_ID == id)
                return true;
        foreach (var sk in xfList)
            if (sk.m_ID == id)
                return true;
        foreach (var sk in lwList)
            if (sk.m_ID == id)
                return true;
        return false;
    }
    /// <summary>
    /// 角色获得技能
    /// </summary>
    public void SkillGet(SkillNode skill, bool bAutoApply = false)
    {
        // Null is ignored, and SetData relies on this for empty slots.
        if (null == skill)
            return;

        switch (skill.m_MainType)
        {
            case ISkill.MainType.招式:
                zsList.Add(skill);
                // Auto-apply fills the matching slot only when it is empty; an occupied slot keeps
                // its skill.
                if (bAutoApply)
                {
                    ApplySkill(skill);
                }
                break;
            case ISkill.MainType.心法:
                xfList.Add(skill);
                if (bAutoApply)
                {
                    // Skills of this main type are cast once on the owner's gameObject instead of
                    // being slotted.
                    skill.Cast(_owner.gameObject, null);//被动直接释放
                }
                break;
            case ISkill.MainType.领悟:
                // Skills of this main type are only recorded, even with bAutoApply set.
                lwList.Add(skill);
                break;
            default:
                Debug.LogError("未知的技能主类型!");
                break;
        }
    }

    public void SkillLost(SkillNode skill)
    {
        if (null == skill)
            return;

        // The slot of the lost skill's type is cleared only when that skill is the one equipped;
        // another skill of that type stays.
        if (!NotEquipSkill(skill))
            ClearSlot(skill.m_Type);
        // List.Remove drops only the first matching entry, so a skill added twice stays once in
        // its list.
        switch (skill.m_MainType)
        {
            case ISkill.MainType.招式: zsList.Remove(skill); break;
            case ISkill.MainType.心法: xfList.Remove(skill); break;
            case ISkill.MainType.领悟: lwList.Remove(skill); break;
            default:
                Debug.LogError("未知的技能主类型!");
                break;
        }
    }

    /// <summary>
    /// 查询某个大类的所有技能
    /// </summary>
    public List<SkillNode> QuerySkills(ISkill.MainType type)
    {
        // The live list is returned, not a copy, so callers that change it change this object's
        // state; an unknown type logs an error and yields null.
        switch (type)
        {
            case ISkill.MainType.招式: return zsList;
            case ISkill.MainType.心法: return xfList;
            case ISkill.MainType.领悟: return lwList;
            default:
                Debug.LogError("未知的技能主类型!");
                break;
        }
        return null;
    }

    /// <summary>
    /// 执行技能
    /// </summary>
    private void ApplySkill(SkillNode skill)
    {
        // Each case fills its slot only if that slot is empty, then adds the slot's event value to
        // ResMgr.gevent and, except in the 集气 case, refreshes the skill panel.
        switch (skill.m_Type)
        {
            case ISkill.SlotType.普攻:
                if (null == m_PuGong)
                {
                    m_PuGong = skill;
                    ResMgr.gevent.Add(-14);
                    ResMgr.UI_Skill.UpdatePanel();
                }
                break;
            case ISkill.SlotType.集气:
                if (null == m_JiQi)
                {
                    m_JiQi = skill;
                    // The charge attack is taken from the charge skill's m_Next so that both slots
                    // are set together, just as ClearSlot clears them together.
                    m_JQAttack = skill.m_Next;
                    ResMgr.gevent.Add(-20);
                }
                break;
            case ISkill.SlotType.腾挪:
                if (null == m_Roll)
                {
                    m_Roll = skill;
                    // RollGuide runs before -15 is added to ResMgr.gevent because it checks for
                    // that value; in the other order the guide would never show.
                    RollGuide();//提示
                    ResMgr.gevent.Add(-15);
                    ResMgr.UI_Skill.UpdatePanel();
                }
                break;
            case ISkill.SlotType.技能1:
                if (null == m_Skill1)
                {
                    m_Skill1 = skill;
                    ResMgr.gevent.Add(-16);
                    ResMgr.UI_Skill.UpdatePanel();
                }
                break;
            case ISkill.SlotType.技能2:
                if (null == m_Skill2)
                {
                    m_Skill2 = skill;
                    ResMgr.gevent.Add(-17);
                    ResMgr.UI_Skill.UpdatePanel();
                }
                break;
            case ISkill.SlotType.技能3:
                if (null == m_Skill3)
                {
                    m_Skill3 = skill;
                    ResMgr.gevent.Add(-18);
                    ResMgr.UI_Skill.UpdatePanel();
                }
                break;
            case ISkill.SlotType.XP技:
                if (null == m_XPSkill)
                {
                    m_XPSkill = skill;
                    // XPGuide has no event check, so it runs every time this slot is filled from
                    // empty.
                    XPGuide();//提示
                    ResMgr.gevent.Add(-19);
                    ResMgr.UI_Skill.UpdatePanel();
                }
                break;
            case ISkill.SlotType.法宝技:
                if (null == m_FabaoSkill)
                {
                    m_FabaoSkill = skill;
                    // As in CutIn, the skill placed in m_FabaoSkill has Init called on it.
                    if (m_FabaoSkill)
                        m_FabaoSkill.Init();
                    ResMgr.gevent.Add(-24);
                    ResMgr.UI_Skill.UpdatePanel();
                }
                break;
            default: break;
        }
    }
    private void ClearSlot(ISkill.SlotType type)
    {
        switch (type)
        {
            case ISkill.SlotType.普攻: m_PuGong = null; break;
            // The charge slot and its attack are cleared together, matching how ApplySkill sets
            // them.
            case ISkill.SlotType.集气: m_JiQi = m_JQAttack = null; break;
            case ISkill.SlotType.腾挪: m_Roll = null; break;
            case ISkill.SlotType.技能1: m_Skill1 = null; break;
            case ISkill.SlotType.技能2: m_Skill2 = null; break;
            case ISkill.SlotType.技能3: m_Skill3 = null; break;
            case ISkill.SlotType.XP技: m_XPSkill = null; break;
            case ISkill.SlotType.法宝技: m_FabaoSkill = null; break;
            default: break;
        }
    }
    
    private void RollGuide()
    {
        // The guide shows only while -15 is absent from ResMgr.gevent; ApplySkill adds it right
        // after this call.
        if(!ResMgr.gevent.Contains(-15))
        {
            // Sets the team's xp to 100 before opening the guide panel under ResMgr.UIRoot;
            // GuideKeys is skipped if the created object has no UIF_Guide component.
            Singleton<Team>.Get.xp = 100f;
            GameObject obj = ResMgr.CreateObject(ResMgr.UIRoot, ResPath.UI_PanelPath_GUIDE);
            UIF_Guide guide = obj.GetComponent<UIF_Guide>();
            if (guide)
                guide.GuideKeys(false, new List<UIF_Guide.Key> { UIF_Guide.Key.J }, null);
        }
    }

    private void XPGuide()
    {
        // Same steps as RollGuide, with key L and without the event check.
        Singleton<Team>.Get.xp = 100f;
        GameObject obj = ResMgr.CreateObject(ResMgr.UIRoot, ResPath.UI_PanelPath_GUIDE);
        UIF_Guide guide = obj.GetComponent<UIF_Guide>();
        if (guide)
            guide.GuideKeys(false, new List<UIF_Guide.Key> { UIF_Guide.Key.L }, null);
    }
}
