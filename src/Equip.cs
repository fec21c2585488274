/*
 * Manages a player's six equipment slots and a development-progress table keyed by item ID. Init
 * must run first, because it sets the owner and creates the table. SetData and GetData convert the
 * slots to and from a six-ID list, and GetDevelopData exports the table. PutOn and TakeOff change
 * slots and fire the items' hooks. VarietyString previews a candidate against its slot's current
 * item, and AddDevelop raises progress for the weapon and fabao until each reaches its cap and
 * grants a skill.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class Equip
{
    //武器
    [Tooltip("武器")]
    [SerializeField]
    ItemEquipData m_Weapon;
    //帽子
    [Tooltip("帽子")]
    [SerializeField]
    ItemEquipData m_Helmet;
    //衣服
    [Tooltip("防具")]
    [SerializeField]
    ItemEquipData m_Armour;
    //鞋子
    [Tooltip("鞋子")]
    [SerializeField]
    ItemEquipData m_Shoes;
    //饰品
    [Tooltip("配饰")]
    [SerializeField]
    ItemEquipData m_Jewelry;
    //法宝
    [Tooltip("法宝")]
    [SerializeField]
    ItemEquipData m_Fabao;

    //武器熟练度列表
    Dictionary<int, int> _equipDevAttrs;

    Player _owner;

    public ItemEquipData weapon
    {
        get { return m_Weapon; }
    }
    public ItemEquipData helmet
    {
        get { return m_Helmet; }
    }
    public ItemEquipData armour
    {
        get { return m_Armour; }
    }
    public ItemEquipData shoes
    {
        get { return m_Shoes; }
    }
    public ItemEquipData jewelry
    {
        get { return m_Jewelry; }
    }
    public ItemEquipData fabao
    {
        get { return m_Fabao; }
    }

    public void Init(Player p)
    {
        _owner = p;

        _equipDevAttrs = new Dictionary<int, int>();
    }
    /// <summary>
    /// Restores what GetData and GetDevelopData produce. A null list leaves that part unchanged,
    /// and a repeated ID in the development list makes Dictionary.Add throw.
    /// </summary>
    public void SetData(List<int> equipIDs, List<DevelopAttr> weaponDevelops)
    {
        if (weaponDevelops != null)
        {
            _equipDevAttrs.Clear();
            weaponDevelops.ForEach(x =>
            {
                _equipDevAttrs.Add(x.ID, x.Exp);
            });
        }
        if (equipIDs != null)
        {
            // Position picks the slot: 0 weapon, 1 helmet, 2 armour, 3 shoes, 4 jewelry, 5 fabao.
            // Entries after index 5 are looked up but not stored.
            for (int i = 0; i < equipIDs.Count; i++)
            {
                var t = ResMgr.QueryItem(equipIDs[i]) as ItemEquipData;
                // An ID that yields no ItemEquipData leaves t null, so that slot is emptied below.
                if (t)
                {
                    t.OnTakeOff(_owner);
                    t.OnPutOn(_owner);
                }
                if (i == 0)
                {
                    m_Weapon = t;
                }
                else if (i == 1)
                {
                    m_Helmet = t;
                }
                else if (i == 2)
                {
                    m_Armour = t;
                }
                else if (i == 3)
                {
                    m_Shoes = t;
                }
                else if (i == 4)
                {
                    m_Jewelry = t;
                }
                else if (i == 5)
                {
                    m_Fabao = t;
                }
            }
        }
    }
    /// <summary>
    /// Always six entries, in the order SetData reads them, with -1 for an empty slot; only a
    /// weapon with ID 12 gives [12, -1, -1, -1, -1, -1].
    /// </summary>
    public List<int> GetData()
    {
        List<int> equipIDs = new List<int>();
        equipIDs.Add(m_Weapon ? m_Weapon.ID : -1);
        equipIDs.Add(m_Helmet ? m_Helmet.ID : -1);
        equipIDs.Add(m_Armour ? m_Armour.ID : -1);
        equipIDs.Add(m_Shoes ? m_Shoes.ID : -1);
        equipIDs.Add(m_Jewelry ? m_Jewelry.ID : -1);
        equipIDs.Add(m_Fabao ? m_Fabao.ID : -1);
        return equipIDs;
    }
    public List<DevelopAttr> GetDevelopData()
    {
        List<DevelopAttr> lst = new List<DevelopAttr>();
        foreach (var item in _equipDevAttrs)
        {
            lst.Add(new DevelopAttr
            {
                ID = item.Key,
                Exp = item.Value
            });
        }
        return lst;
    }

    /// <summary>
    /// Each name helper returns the slot item's Name, or the placeholder "无" when the slot is
    /// empty.
    /// </summary>
    public string HelmetName()
    {
        return m_Helmet ? m_Helmet.Name : "无";
    }
    public string ArmourName()
    {
        return m_Armour ? m_Armour.Name : "无";
    }
    public string ShoesName()
    {
        return m_Shoes ? m_Shoes.Name : "无";
    }
    public string JewelryName()
    {
        return m_Jewelry ? m_Jewelry.Name : "无";
    }
    public string FabaoName()
    {
        return m_Fabao ? m_Fabao.Name : "无";
    }

    /// <summary>
    /// Fills display rows comparing item with the current occupant of its slot. For each stat, the
    /// change is item's value minus the occupant's: item Str 15 over an occupant with Str 10 gives
    /// 5, over an empty slot gives 15, and a null item gives 0. Rows 0 and 2 to 8 get fn(current
    /// stat, change) with a coloured change; row 1 holds the element text. Index 9 stays null.
    /// </summary>
    public void VarietyString(ItemEquipData item, out string[] original, out string[] variety, Func<int, int, string> fn)
    {
        original = new string[10];
        variety = new string[10];

        var slot = item ? GetSlot((ItemEquipData.iSubType)item.subType) : null;

        int v = item ? item.Hp - (slot ? slot.Hp : 0) : 0;
        original[0] = fn(_owner.m_CurAttr.maxHp, v);
        variety[0] = BaseFun.GetColorVariety(v);

        original[1] = BaseFun.GetColorWX(_owner.m_CurAttr.wx) + GetWuXingString(item);
        variety[1] = string.Empty;

        v = item ? item.Str - (slot ? slot.Str : 0) : 0;
        original[2] = fn(_owner.m_CurAttr.curStr, v);
        variety[2] = BaseFun.GetColorVariety(v);

        v = item ? item.Def - (slot ? slot.Def : 0) : 0;
        original[3] = fn(_owner.m_CurAttr.curDef, v);
        variety[3] = BaseFun.GetColorVariety(v);

        v = item ? item.Dex - (slot ? slot.Dex : 0) : 0;
        original[4] = fn(_owner.m_CurAttr.curDex, v);
        variety[4] = BaseFun.GetColorVariety(v);

        v = item ? item.Alg - (slot ? slot.Alg : 0) : 0;
        original[5] = fn(_owner.m_CurAttr.curAlg, v);
        variety[5] = BaseFun.GetColorVariety(v);

        v = item ? item.Lucky - (slot ? slot.Lucky : 0) : 0;
        original[6] = fn(_owner.m_CurAttr.curLucky, v);
        variety[6] = BaseFun.GetColorVariety(v);

        v = item ? item.Spirituality - (slot ? slot.Spirituality : 0) : 0;
        original[7] = fn(_owner.m_CurAttr.curSpirituality, v);
        variety[7] = BaseFun.GetColorVariety(v);

        v = item ? item.Noetic - (slot ? slot.Noetic : 0) : 0;
        original[8] = fn(_owner.m_CurAttr.curNoetic, v);
        variety[8] = BaseFun.GetColorVariety(v);
    }

    //装备格子
    public ItemEquipData GetSlot(ItemEquipData.iSubType subType)
    {
        switch (subType)
        {
            case global::ItemEquipData.iSubType.武器:
                return m_Weapon;
            case global::ItemEquipData.iSubType.头饰:
                return m_Helmet;
            case global::ItemEquipData.iSubType.衣服:
                return m_Armour;
            case global::ItemEquipData.iSubType.鞋子:
                return m_Shoes;
            case global::ItemEquipData.iSubType.饰品:
                return m_Jewelry;
            case global::ItemEquipData.iSubType.法宝:
                return m_Fabao;
        }
        return null;
    }
    void ClearSlot(ItemEquipData.iSubType subType)
    {
        switch (subType)
        {
            case global::ItemEquipData.iSubType.武器:
                m_Weapon = null;
                break;
            case global::ItemEquipData.iSubType.头饰:
                m_Helmet = null;
                break;
            case global::ItemEquipData.iSubType.衣服:
                m_Armour = null;
                break;
            case global::ItemEquipData.iSubType.鞋子:
                m_Shoes = null;
                break;
            case global::ItemEquipData.iSubType.饰品:
                m_Jewelry = null;
                break;
            case global::ItemEquipData.iSubType.法宝:
                m_Fabao = null;
                break;
        }
    }
    /// <summary>
    /// Stores item in the slot chosen by item.Type and returns the previous occupant, possibly
    /// null, without calling any item hook. A Type matching no case stores nothing and returns
    /// null.
    /// </summary>
    ItemEquipData SetSlot(ItemEquipData item)
    {
        switch (item.Type)
        {
            case global::ItemEquipData.iSubType.武器:
                {
                    var t = m_Weapon;
                    m_Weapon = item;
                    return t;
                }
            case global::ItemEquipData.iSubType.头饰:
                {
                    var t = m_Helmet;
                    m_Helmet = item;
                    return t;
                }
            case global::ItemEquipData.iSubType.衣服:
                {
                    var t = m_Armour;
                    m_Armour = item;
                    return t;
                }
            case global::ItemEquipData.iSubType.鞋子:
                {
                    var t = m_Shoes;
                    m_Shoes = item;
                    return t;
                }
            case global::ItemEquipData.iSubType.饰品:
                {
                    var t = m_Jewelry;
                    m_Jewelry = item;
                    return t;
                }
            case global::ItemEquipData.iSubType.法宝:
                {
                    var t = m_Fabao;
                    m_Fabao = item;
                    return t;
                }
        }
        return null;
    }
    /// <summary>
    /// The first slot, in order weapon, helmet, armour, shoes, jewelry, fabao, whose item has an
    /// element other than 无 decides. Only if none does is the owner's data.WuXing used.
    /// </summary>
    public ActorData.WXAttr GetWuXing()
    {
        if (m_Weapon && m_Weapon.WX != ActorData.WXAttr.无)
        {
            return m_Weapon.WX;
        }
        if (m_Helmet && m_Helmet.WX != ActorData.WXAttr.无)
        {
            return m_Helmet.WX;
        }
        if (m_Armour && m_Armour.WX != ActorData.WXAttr.无)
        {
            return m_Armour.WX;
        }
        if (m_Shoes && m_Shoes.WX != ActorData.WXAttr.无)
        {
            return m_Shoes.WX;
        }
        if (m_Jewelry && m_Jewelry.WX != ActorData.WXAttr.无)
        {
            return m_Jewelry.WX;
        }
        if (m_Fabao && m_Fabao.WX != ActorData.WXAttr.无)
        {
            return m_Fabao.WX;
        }
        return _owner.data.WuXing;
    }
    /// <summary>
    /// Previews the element with item equipped by swapping it in, calling GetWuXing and then
    /// putting back the old occupant or clearing the slot. Without that restore, the candidate
    /// would stay equipped. It returns text only when the element would change.
    /// </summary>
    string GetWuXingString(ItemEquipData item)
    {
        if (item)
        {
            var t = SetSlot(item);
            ActorData.WXAttr wx = GetWuXing();
            if (t)
            {
                SetSlot(t);
            }
            else
            {
                ClearSlot(item.Type);
            }
            if (wx != _owner.m_CurAttr.wx)
            {
                return " ➙ " + BaseFun.GetColorWX(wx);
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// 穿戴装备
    /// </summary>
    public void PutOn(ItemEquipData item)
    {
        // Swapping first lets the replaced item get OnTakeOff before the new item gets OnPutOn.
        var t = SetSlot(item);
        if (t)
        {
            t.OnTakeOff(_owner);
        }
        item.OnPutOn(_owner);
    }
    /// <summary>
    /// 卸下装备
    /// </summary>
    public void TakeOff(ItemEquipData.iSubType subType)
    {
        var t = GetSlot(subType);
        if (t)
        {
            // The slot is cleared by the item's own Type, not by the subType argument.
            ClearSlot(t.Type);
            t.OnTakeOff(_owner);
        }
    }

    /// <summary>
    /// 查询武器熟练度
    /// </summary>
    public int QueryDevelop(int id)
    {
        // Progress stays with the item ID across unequipping; an unknown ID reads as 0.
        if (_equipDevAttrs.ContainsKey(id))
        {
            return _equipDevAttrs[id];
        }
        return 0;
    }
    /// <summary>
    /// 增加武器熟悉度
    /// </summary>
    public void AddDevelop(float v)
    {
        // The weapon gets v truncated, so 2.9 adds 2 and v below 1 adds nothing. The fabao gets
        // 70% of v truncated, then clamped to 1..100: 10 gives 7, 200 gives 100, and 0.5 gives 1.
        if (m_Weapon)
        {
            _AddDevelop(m_Weapon, (int)v);
        }
        if (m_Fabao)
        {
            _AddDevelop(m_Fabao, Mathf.Clamp((int)(v * 0.7f), 1, 100));
        }
    }
    void _AddDevelop(ItemEquipData item, int v)
    {
        // Skipping items already at the cap makes the skill grant below run only on the call that
        // reaches it.
        if (v > 0 && !IsDevelopFinish(item))
        {
            // Keep the progress update between RefrashAttr(false) and RefrashAttr(true).
            item.RefrashAttr(_owner, false);
            if (_equipDevAttrs.ContainsKey(item.ID))
            {
                // Capped at m_DevelopMax: 95 plus 10 with a cap of 100 stores 100.
                _equipDevAttrs[item.ID] = Mathf.Min(_equipDevAttrs[item.ID] + v, item.m_DevelopMax);
            }
            else
            {
                _equipDevAttrs.Add(item.ID, Mathf.Min(v, item.m_DevelopMax));
            }
            item.RefrashAttr(_owner, true);
            if (IsDevelopFinish(item))
            {
                if (item.m_DevelopSkill)
                {
                    // subType 0 selects the weapon message, and any other value selects the fabao
                    // message.
                    string str = item.subType == 0 ? "武器完全熟练，激活技能" : "法宝成长完成，激活技能";
                    ResMgr.ShowCenterTip(str + BaseFun.GetCenterTip(item.m_DevelopSkill), 5, true, false, TextAnchor.MiddleCenter);
                    _owner.m_Skill.SkillGet(item.m_DevelopSkill, true);
                }
            }
        }
    }

    public bool IsDevelopFinish(ItemEquipData item)
    {
        // With m_DevelopMax 0 or less, an item with no recorded progress already counts as
        // finished.
        return QueryDevelop(item.ID) >= item.m_DevelopMax;
    }
}
