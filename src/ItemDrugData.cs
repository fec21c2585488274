/*
 * Concrete item assets for consumables, equipment, materials, money and special items, each
 * mapping its subtype enum to display text and overriding the ItemData hooks. Consumables take one
 * unit from the bag and apply healing, state removal, rage, timed buffs or attribute gains to one
 * player or the whole team. Equipment adds its stats on put-on and subtracts the same amounts on
 * take-off through one signed ModifyAttr, scaling development nodes by the player's recorded
 * development over m_DevelopMax. Special items teach skills, route recipes into crafting FSMs and
 * raise a team crafting attribute as recipe scores cross thresholds.
 */
using UnityEngine;


public class ItemDrugData : ItemData {
    /// <summary>
    /// Pairs an attribute with an amount; ItemEquipData builds single-element arrays of it to push
    /// development bonuses through Team.ModifyAttr.
    /// </summary>
    [System.Serializable]public class AttrModifier {public AttrType aType; public int param;}
    public enum iSubType { 红药 = 0, 解药 = 1, 酒 = 2, 灵药 = 3, 食物 = 4, 仙丹 = 5, }

    [Tooltip("子类型")]
    [Header("药品属性")]
    public iSubType Type;
    [Tooltip("全队有效")]
    public bool bTeamUseful;
    [Tooltip("作用参数")]
    public int valueParam;
    [Tooltip("解除状态")]
    public SpeState[] stateUseful;
    [Tooltip("增加属性")]
    public AttrModifier[] modifier;
    [Tooltip("食物Buffer")]
    public BuffShiWu foodBuf;
    [Tooltip("灵药Buffer")]
    public BuffLingYao lyBuf;

    /// <summary>
    /// Display names are indexed by the iSubType value, so their order must follow the enum; 红药 and
    /// 解药 both show as 药品.
    /// </summary>
    static readonly string[] stCon = new string[] { "药品", "药品", "酒", "灵药", "食物", "仙丹" };

    public override int subType {
        get {
            return (int)Type;
        }
    }

    public override string GetTypeString()
    {
        // Indexes stCon directly by enum value; for example, 酒 (2) gives 酒.
        return stCon[(int)Type];
    }

    public override string GetTip()
    {
        switch (Type)
        {
            // Each case prefixes 全体 when the item works team-wide, and the 红药 text shows the life
            // gain as 生命+valueParam.
            case iSubType.红药: return string.Format("药效: {0}{1}", bTeamUseful ? "全体" : string.Empty, AttrTip.tip(AttrType.生命) + "+" + valueParam);
            case iSubType.解药: return string.Format("药效: {0}解除『{1}』状态", bTeamUseful ? "全体" : string.Empty, JieYaoTip());
            // The argument order is swapped, so the number fills the first slot: valueParam 60
            // gives 酒力: 60 followed by the rage text.
            case iSubType.酒:   return string.Format("酒力: {1}　{0}", JiuTip(), valueParam);
            case iSubType.灵药: return string.Format("药效: {0}{1}", bTeamUseful ? "全体" : string.Empty, LingYaoTip());
            case iSubType.食物: return string.Format("效果: {0}{1}", bTeamUseful ? "全体" : string.Empty, ShiWuTip());
            case iSubType.仙丹: return string.Format("药效: {0}{1}", bTeamUseful ? "全体" : string.Empty, XianYaoTip());
            default: return "未知！";
        }
    }

    string JieYaoTip()
    {
        string a = string.Empty;
        foreach (SpeState ss in stateUseful)
            a = a + SpeStateTip.tip(ss) + "、";
        // Drops the trailing 、 left after the last state, so two states read A、B.
        return a.Substring(0, a.Length - 1);
    }

    string LingYaoTip()
    {
        // valueParam doubles as the buff's duration in seconds, the same value OnUse passes to
        // AddState.
        return string.Format("提升{0}{1}%，持续{2}秒", AttrTip.tip(lyBuf.aType), lyBuf.factor, valueParam);
    }

    string XianYaoTip()
    {
        string a = string.Empty;
        foreach (AttrModifier am in modifier)
            a += AttrTip.tip(am.aType) + "+" + am.param + "　";
        // Strips the final full-width space, leaving the entries joined by one space each.
        return a.Substring(0, a.Length - 1); 
    }

    string JiuTip()
    {
        return string.Format("提升怒气至{0}%", valueParam);
    }

    string ShiWuTip()
    {
        // Shows the food buff's tick interval and healing amount, with valueParam as the total
        // duration.
        return string.Format("每{0}秒恢复生命{1}点，持续{2}秒", foodBuf.dot, foodBuf.hpValue, valueParam);
    }

    public override void OnUse()
    {
        base.OnUse();
        // Menu use acts only for team-wide items, going through OnUse(Player) with a null player;
        // the team-wide branches of its switch never read the player.
        if (bTeamUseful)
        {
            OnUse(null);
        }
    }

    public override PlayMakerFSM OnUse(Player p)
    {
        // The behaviour FSM is created before the effects apply, and the bag loses one unit
        // whether or not an FSM prefab exists.
        PlayMakerFSM fsm = base.OnUse(p);
        Singleton<Team>.Get.bag.Dec(ID);

        switch (Type)
        {
            case iSubType.红药:
                // Team-wide healing passes a null player, while the single-target branch passes
                // the user.
                if (bTeamUseful)
                    Singleton<Team>.Get.ResumeHp(null, valueParam);
                else
                    Singleton<Team>.Get.ResumeHp(p, valueParam);
                break;
            case iSubType.解药:
                if (bTeamUseful)
                    Singleton<Team>.Get.ResumeState(null, stateUseful);
                else
                    Singleton<Team>.Get.ResumeState(p, stateUseful);
                break;
            case iSubType.酒:
                // Raises xp to at least valueParam and never lowers it: xp 30 with valueParam 60
                // becomes 60, and xp 80 stays 80.
                Singleton<Team>.Get.xp = Mathf.Max(Singleton<Team>.Get.xp, valueParam);
                break;
            case iSubType.灵药:
                // A team-wide buff goes to each fighting hero, as team-wide healing does.
                if (bTeamUseful)
                    Singleton<Team>.Get.QueryOrderedBattle().ForEach(n => n.m_Buffer.AddState(lyBuf, valueParam));
                else
                    p.m_Buffer.AddState(lyBuf, valueParam);
                break;
            case iSubType.食物:
                if (bTeamUseful)
                    Singleton<Team>.Get.QueryOrderedBattle().ForEach(n => n.m_Buffer.AddState(foodBuf, valueParam));
                else
                    p.m_Buffer.AddState(foodBuf, valueParam);
                break;
            case iSubType.仙丹:
                // Applies every entry of modifier in one Team.ModifyAttr call, either to the user
                // or with a null player for the team.
                if (bTeamUseful)
                    Singleton<Team>.Get.ModifyAttr(null, modifier);
                else
                    Singleton<Team>.Get.ModifyAttr(p, modifier);
                break;
            default:
                break;
        }

        // This may be null when no fsm prefab is set; the effects above have applied either way.
        return fsm;
    }
}

/// <summary>
/// Wearable equipment with flat stat bonuses, wearer limits, immunities, a weapon's attached buff,
/// and development nodes that grow with the player's recorded development of this item.
/// </summary>
public class ItemEquipData : ItemData
{
    public enum iSubType { 武器 = 0, 头饰, 衣服, 鞋子, 饰品, 法宝, }
    /// <summary>
    /// 聚宝盆 toggles the global MoneyGrow event, and 法宝技能 grants m_DevelopSkill once development is
    /// finished.
    /// </summary>
    public enum SpeAttr { 无 = 0, 法宝技能 = 1, 聚宝盆 = 2 }

    /// <summary>
    /// A single development bonus. Its factor is the player's development divided by m_DevelopMax,
    /// and it is negated on take-off.
    /// </summary>
    [System.Serializable]public class DevNode {
        public enum eType { 按熟练度比例 = 0, 满熟练度 = 1, } 
        public eType 作用方式; public AttrType type; public int value;
        public string GetTip(float factor)
        {
            // Proportional bonuses are truncated, so value 10 at factor 0.55 shows +5.
            // Full-development bonuses show only from factor 1 upward and are hidden below it.
            if (作用方式 == eType.按熟练度比例)
            {
                return string.Format("{0}+{1} ", AttrTip.tip(type), (int)(value * factor));
            }
            else
            {
                return (factor >= 1.0f) ? string.Format("{0}+{1} ", AttrTip.tip(type), value) : string.Empty;
            }
        }

        //穿戴装备是设置其一部分层数能成为开关
        //时间或层数消失后再设置
        public void ModifyAttr(Player p, float factor)
        {
            if (作用方式 == eType.按熟练度比例)
            {

                // Truncation toward zero keeps put-on and take-off equal in size: value 11 at 0.5
                // adds 5, and at -0.5 removes 5.
                int intValue = (int)(value * factor);
                Singleton<Team>.Get.ModifyAttr(p, new ItemDrugData.AttrModifier[] { new ItemDrugData.AttrModifier() { aType = type, param = intValue } });
            }
            else
            {
                // Full-development bonuses apply only at exactly 1 or -1, meaning recorded
                // development equals m_DevelopMax; any other factor changes nothing.
                if (factor == 1.0f || factor == -1.0f)
                {
                    int intValue = (int)(value * factor);
                    Singleton<Team>.Get.ModifyAttr(p, new ItemDrugData.AttrModifier[] { new ItemDrugData.AttrModifier() { aType = type, param = intValue } }); 
                }
            }
        }
    }

    [Tooltip("子类型")]
    [Header("装备属性")]
    public iSubType Type;
    /// <summary>
    /// Empty means anyone may wear the item; otherwise the wearer's data.ID must equal one of these
    /// values.
    /// </summary>
    [Tooltip("限定穿戴者")]
    public iStatus[] LimitStatus;

    [Tooltip("生命上限")]
    public int Hp;
    [Tooltip("武术")]
    public int Str;
    [Tooltip("防御")]
    public int Def;
    [Tooltip("命中")]
    public int Dex;
    [Tooltip("身法(闪避)")]
    public int Alg;
    [Tooltip("吉运")]
    public int Lucky;
    [Tooltip("灵力(暴击)")]
    public int Spirituality;
    [Tooltip("悟性")]
    public int Noetic;

    /// <summary>
    /// ModifyAttr applies these only when Type is 武器, while GetDevTip lists them for every type.
    /// </summary>
    public DevNode[] m_DevelopNode;

    [Header("免疫状态")]
    public SpeState[] m_ImmuneState;

    [Header("免疫Buff")]
    public IBuffData[] m_ImmuneBuff;

    [Header("普攻附带的Buff")]
    public EquipBuffType m_BuffType;
    public IBuffData m_AttachedBuff;
    /// <summary>
    /// How long the attached buff lasts, passed to m_EquipBuff.AddBuff together with m_BuffType.
    /// </summary>
    public float m_BuffDuration = 0;
    [Header("法宝特殊属性")]
    public SpeAttr m_SpecialAttr;
    [Header("法宝技能")]
    public SkillNode m_DevelopSkill; //装备附带的技能

    [Tooltip("装备对五行属性的改变")]
    public ActorData.WXAttr WX = ActorData.WXAttr.无;
    [Header("熟练度属性")]
    public int m_DevelopMax = 100;

    static readonly string[] stCon = new string[] { "武器", "头饰", "衣服", "鞋子", "饰品", "法宝" };

    public override int subType {
        get {
            return (int)Type;
        }
    }

    public override string GetTypeString()
    {
        return stCon[(int)Type];
    }

    public override string GetTip()
    {
        // Zero stats contribute an empty string, so only non-zero bonuses appear in the equipped
        // line.
        string hp = GetTip(Hp, AttrType.生命);
        string str = GetTip(Str, AttrType.武术);
        string def = GetTip(Def, AttrType.防御);
        string dex = GetTip(Dex, AttrType.命中);
        string alg = GetTip(Alg, AttrType.身法);
        string lucky = GetTip(Lucky, AttrType.吉运);
        string special = GetTip(Spirituality, AttrType.灵力);
        string noetic = GetTip(Noetic, AttrType.悟性); 
        string ret = string.Format("<color=lightblue>装备: {0}{1}{2}{3}{4}{5}{6}{7}</color>", hp, str, def, dex, alg, lucky, special, noetic);

        // Weapons describe their attached buff, while every other type lists its immunities
        // instead.
        if (Type == iSubType.武器)
        {
            if (m_AttachedBuff)
            {
                // {2} comes first: 自己 reads as a last-hit normal attack, and any other buff type
                // reads as a skill.
                ret += string.Format("\n<color=cyan>{2}随机附加『{0}』{1}秒</color> ", m_AttachedBuff.Name, m_BuffDuration,m_BuffType == EquipBuffType.自己? "普攻: 最后一击":"技能: ");
            }
        }
        else
        {
            if (m_ImmuneState.Length > 0)
            {
                ret += "\n<color=orange>免疫:";
                foreach (var item in m_ImmuneState)
                {
                    ret += " " + SpeStateTip.tip(item);
                }
                ret += "</color>";
            }
            if (m_ImmuneBuff.Length > 0)
            {
                ret += "\n<color=orange>免疫:";
                foreach (var item in m_ImmuneBuff)
                {
                    ret += " " + item.Name;
                }
                ret += "</color>";
            }
        }


        return ret;
    }

    string GetTip(int v, AttrType t)
    {
        // Positive values get an explicit +, while negative ones already carry their minus sign;
        // -3 shows as the attribute text followed by -3.
        if (v > 0)
            return string.Format("{0}+{1} ", AttrTip.tip(t), v);
        else if (v < 0)
            return string.Format("{0}{1} ", AttrTip.tip(t), v);
        else
            return string.Empty;
    }

    public override string GetDevTip(Player p)
    {
        System.Text.StringBuilder build = new System.Text.StringBuilder(string.Empty);

        // The development line appears only when the item has nodes.
        if (m_DevelopNode.Length > 0)
        {
            // For example, development 45 with m_DevelopMax 100 gives factor 0.45, shown as 熟练:
            // 45%.
            float factor = (float)p.m_Equip.QueryDevelop(ID) / (float)m_DevelopMax;
            string devStr = string.Format("\n<color=lime>熟练: {0}% ", (int)(factor * 100f));
            build.Append(devStr);
            foreach (DevNode nd in m_DevelopNode)
                build.Append(nd.GetTip(factor));
            build.Append("</color>");
        }

        //得到法宝技能
        if (m_DevelopSkill)
        {
            // The skill name is coloured once development is finished and greyed before that.
            if (p.m_Equip.IsDevelopFinish(this))
                build.Append("\n<color=yellow>附带</color>：" + m_DevelopSkill.GetColorName());
            else
                build.Append("\n<color=grey>附带：</color>" + m_DevelopSkill.GetGreyName());
        }

        return build.ToString();
    }

    public override bool CheckStatus(Player p)
    {
        // No limit or no player means allowed; with a player, the player's data.ID must match one
        // of the listed values.
        if (LimitStatus.Length > 0)
        {
            if (null != p)
            {
                foreach (iStatus stat in LimitStatus)
                {
                    if (p.data.ID == (int)stat) return true;
                }
                return false;
            }
            return true;
        }
        return true;
    }

    public override void OnPutOn(Player p)
    {
        // Stats and buffs go on before the special effect and before base.OnPutOn removes the item
        // from the bag.
        ModifyAttr(p, 1);

        switch (m_SpecialAttr)
        {
            case SpeAttr.聚宝盆:
                ResMgr.gevent.Add(EventType.MoneyGrow);
                break;
            case SpeAttr.法宝技能:
                // The skill is granted only if development is already finished at put-on time.
                if (p.m_Equip.IsDevelopFinish(this))
                    GetSkill(p, m_DevelopSkill);
                break;
        }
        base.OnPutOn(p);
    }

    public override void OnTakeOff(Player p)
    {
        // Take-off mirrors put-on with factor -1, then base.OnTakeOff returns one unit to the bag.
        ModifyAttr(p, -1);

        switch (m_SpecialAttr)
        {
            case SpeAttr.聚宝盆:
                ResMgr.gevent.Remove(EventType.MoneyGrow);
                break;
            case SpeAttr.法宝技能:
                // Removes the skill under the same finished-development check used at put-on.
                if (p.m_Equip.IsDevelopFinish(this))
                    LostSkill(p, m_DevelopSkill);
                break;
        }

        base.OnTakeOff(p);
    }

    /// <summary>
    /// Adds or removes this item's effects without touching the bag, unlike OnPutOn and OnTakeOff.
    /// </summary>
    public void RefrashAttr(Player p, bool puOn)
    {
        int factor = puOn ? 1 : -1;
        ModifyAttr(p, factor);
    }

    void ModifyAttr(Player p, int factor)
    {
        // Hp raises current and maximum life together, so factor -1 removes the same amount from
        // both.
        p.m_CurAttr.curHp += factor * Hp;
        p.m_CurAttr.maxHp += factor * Hp;
        p.m_CurAttr.curStr += factor * Str;
        p.m_CurAttr.curDef += factor * Def;
        p.m_CurAttr.curDex += factor * Dex;
        p.m_CurAttr.curAlg += factor * Alg;
        p.m_CurAttr.curLucky += factor * Lucky;
        p.m_CurAttr.curSpirituality += factor * Spirituality;
        p.m_CurAttr.curNoetic += factor * Noetic;

        if (Type == iSubType.武器)
        {
            if (m_AttachedBuff)
            {
                if (factor > 0)
                    p.m_EquipBuff.AddBuff(m_BuffType, m_AttachedBuff, m_BuffDuration);
                else
                    p.m_EquipBuff.RemoveBuff(m_AttachedBuff);
            }

            // The development ratio is read at call time, so take-off uses the development
            // recorded then; factor -1 with ratio 0.45 gives -0.45 per node.
            float factor2 = (float)p.m_Equip.QueryDevelop(ID) / (float)m_DevelopMax;
            foreach (var d in m_DevelopNode)
                d.ModifyAttr(p, factor * factor2);
        }
        else
        {
            // Non-weapons add or remove their state and buff immunities according to the sign of
            // factor.
            foreach (var item in m_ImmuneState)
            {
                if (factor > 0)
                    p.m_Buffer.AddImmuneState(item);
                else
                    p.m_Buffer.RemoveImmuneState(item);
            }

            foreach (var item in m_ImmuneBuff)
            {
                if (factor > 0)
                    p.m_Buffer.AddImmunBuffer(item);
                else
                    p.m_Buffer.RemoveImmuneBuffer(item);
            }
        }
        // Five-element values are recomputed after every change, whether adding or removing.
        p.UpdateWuXing();
    }

    /// 装备之后获得的技能时（在装备法宝后触发）
    void GetSkill(Player p, SkillNode sk)
    {
        // Both checks use Unity's object truth test, so a missing player or skill does nothing.
        if (p && sk)
        {
            ResMgr.ShowCenterTip("激活技能" + BaseFun.GetCenterTip(sk), 3.0f, true, false, TextAnchor.MiddleCenter);
            p.m_Skill.SkillGet(sk, true);
        }
    }

    /// 脱装备后丢失技能
    void LostSkill(Player p, SkillNode sk)
    {
        if (p && sk)
        {
            p.m_Skill.SkillLost(sk);
        }
    }
}

/// <summary>
/// A crafting material. m_ProductName holds the processed result's name, and stCon maps the subtype
/// to its category text.
/// </summary>
public class ItemMaterialData : ItemData
{
    public enum iSubType { 矿物 = 0, 药材, 丹材, 酿酒材料, 食材, 燃料, }

    [Header("材料属性")]
    public iSubType Type;
    [Tooltip("材料加工后的名字")]
    public string m_ProductName;

    static readonly string[] stCon = new string[] { "矿石", "制药材料", "炼丹材料", "酿酒材料", "烹饪材料", "燃料" };

    public override int subType {
        get {
            return (int)Type;
        }
    }

    public override string GetTypeString()
    {
        return stCon[(int)Type];
    }
}

/// <summary>
/// A currency item whose subType is always 0; 铜钱ID is a constant item ID.
/// </summary>
public class ItemMoneyData : ItemData
{
    public const int 铜钱ID = 10210000;

    public override int subType
    {
        get
        {
            return 0;
        }
    }
}

//Campfire：烤肉烤鱼什么的
//Cook：烹饪有食性或解药性
//Alchemy：炼丹制灵药
//Pharmacology：炼制药粉，需要起炉灶
//Brewing：酿酒不在家里，酿成之后收集
public class ItemSpeData : ItemData {
    public enum iSubType { 剧情 = 0, 秘籍 = 1, 图纸 = 2, 药方 = 3, 丹方 = 4, 酒方 = 5, 食谱 = 6, 乐谱 = 7, 特殊 = 8 }
    /// <summary>
    /// An ingredient with its required count and a timeOut that defaults to 10.0.
    /// </summary>
    [System.Serializable]
    public class matNode { public ItemMaterialData item; public int num; public float timeOut = 10.0f; }
    /// <summary>
    /// A product item together with how many are produced.
    /// </summary>
    [System.Serializable]
    public class pdNode { public ItemData item; public int num; }

    [Tooltip("子类型")]
    [Header("特殊属性")]
    public iSubType Type;
    [Tooltip("限定修炼者")]
    public iStatus[] LimitStatus;

    /// <summary>
    /// The kind and amount of cultivation experience this item requires.
    /// </summary>
    [Tooltip("需要修炼经验")]
    public ExpType expType;
    public int expCultivate;


    [Tooltip("获取技能")]
    public SkillNode skill;

    /// <summary>
    /// Four ingredient lists used by recipes, each holding items and counts.
    /// </summary>
    [Tooltip("原料")]
    public matNode[] 主药;
    public matNode[] 辅药;
    public matNode[] 药引;
    public matNode[] 燃料;

    [Tooltip("成功产物")]
    public pdNode succProduct;
    [Tooltip("成功副产物(随机产生)")]
    public pdNode succByproduct;
    /// <summary>
    /// A per-mille chance from 0 to 1000, so 250 means one in four.
    /// </summary>
    [Tooltip("产生副产物的概率(千分比)"), Range(0, 1000)]
    public int byProductRate;

    [Tooltip("失败产物")]
    public pdNode failProduct;

    static readonly string[] stCon = new string[] { "剧情道具", "秘籍", "图纸", "药方", "丹方", "酒方", "食谱","乐谱","特殊物品" };

    public override int subType {
        get {
            return (int)Type;
        }
    }

    public override string GetTypeString()
    {
        return stCon[(int)Type];
    }

    public override string GetTip()
    {
        switch (Type)
        {
            case iSubType.秘籍: return "习得：" + skill.GetColorName();
            // Recipes without a product item show ？？？ instead of a name and count.
            case iSubType.药方: return succProduct.item ? string.Format("炼制：『<color=red>{0}</color>』x{1}", succProduct.item.Name, succProduct.num) : "炼制：『<color=red>？？？</color>』";
            default: return string.Empty;
        }
    }

    public override bool GetValid(Player p)
    {
        switch (Type)
        {
            // A manual is hidden once the player knows its skill, and it stays valid when there is
            // no player.
            case iSubType.秘籍: return p ? !p.m_Skill.Exist(skill.m_ID) : true;
            default: break;
        }
        return true;
    }

    public override bool CheckStatus(Player p)
    {
        // Only manuals have a user limit; every other subtype passes.
        switch (Type)
        {
            case iSubType.秘籍: return BookCheckStatus(p);
            default: break;
        }
        return true;
    }

    bool BookCheckStatus(Player p)
    {
        // Uses the same rule as ItemEquipData.CheckStatus: no limit or no player passes, and
        // otherwise data.ID must match.
        if (LimitStatus.Length > 0)
        {
            if (null != p)
            {
                foreach (iStatus stat in LimitStatus)
                {
                    if (p.data.ID == (int)stat) return true;
                }
                return false;
            }
            return true;
        }
        return true;
    }


    //道具drop，战斗中使用，FSM行为
    public override PlayMakerFSM OnUse(Player p)
    {
        // The FSM is created first for every subtype; unlike consumables, no bag unit is removed
        // here.
        PlayMakerFSM fsm = base.OnUse(p);

        switch (Type)
        {
            //秘籍的FSM已经设计在prefab中
            case iSubType.秘籍:
                // Using a manual whose skill is already known only shows a tip, so the skill is
                // granted once.
                if (p.m_Skill.Exist(skill.m_ID))
                {
                    ResMgr.ShowCenterTip("已掌握该技能", 3.0f, true, false, TextAnchor.MiddleCenter);
                }
                else
                {
                    ResMgr.ShowCenterTip("习得" + BaseFun.GetCenterTip(skill), 5.0f, true, false, TextAnchor.MiddleCenter);
                    p.m_Skill.SkillGet(skill, true);
                }
                break;
            case iSubType.药方:
                // Recipes route to crafting through the helper below, which may send to a global
                // FSM instead of this one.
                YaoFangCreateAndInitFsm(fsm);
                break;
            case iSubType.特殊:
                p.OnUseItem(this);
                break;
            default:
                Debug.Log("ItemSpeData.OnUse：未定义行为!");
                break;
        }
        return fsm;
    }

    //技艺变化
    public void OnAdept(float score)
    {
        int oldValue = 0;
        int newValue = 0;

        switch (Type)
        {
            case iSubType.药方:
                // This is the level before the current attempt, taken from the stored score.
                oldValue = GetAttrByScore(Singleton<Team>.Get.tupu.QueryScore(ID));

                newValue = GetAttrByScore(score);
                // Only a rise in level adds to the team attribute, by the difference: stored 85
                // (level 1) followed by 95 (level 2) adds 1, and a lower score adds nothing.
                if (newValue > oldValue)
                {
                    Singleton<Team>.Get.ModifyTeamAttr(Team.TeamAttrType.炼丹制药, newValue - oldValue);
                }
                // The score is recorded after the comparison, so oldValue reflects the previous
                // score.
                Singleton<Team>.Get.tupu.AddAdept(ID, score);
                break;
            default:
                Debug.Log("ItemSpeData.OnAdept：未定义行为!");
                break;
        }
    }
    
    int GetAttrByScore(float score)
    {
        // The thresholds are exclusive: 90 gives 1, 80 gives 0, and 90.5 gives 2.
        if (score > 90f)
        {
            return 2;
        }
        else if (score > 80f)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    //制药配方，计算加工属性，设置加工场景
    //药方FSM是创建的
    void YaoFangCreateAndInitFsm(PlayMakerFSM pfsm)
    {
        // An active Repice event takes priority, and the recipe goes to the global g_ZhiYaoFsm
        // instead of the item's own FSM.
        if (ResMgr.gevent.Contains(EventType.Repice))
        {
            //用于做模式转发
            var fsm = BaseFun.GetGlobalGameObject("g_ZhiYaoFsm").GetComponent<PlayMakerFSM>();
            fsm.SetLocalObject("v_Formula", this);
            fsm.SendEvent("PLAYER_FORMULA");
        }
        else if (Singleton<Team>.Get.tupu.IsAdept(ID))
        {
            // Without that event, only an adept recipe is sent to the FSM created by OnUse.
            pfsm.SetLocalObject("v_Formula", this);
            pfsm.SendEvent("PLAYER_FORMULA");
        }
        else
        {
            // Otherwise nothing is crafted and only a tip is shown.
            ResMgr.ShowCenterTip("尚未熟练掌握，需到<color=red>药庐</color>内炼制", 5.0f, true, false, TextAnchor.MiddleCenter);
        }
    }
}
