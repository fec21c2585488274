/*
 * Keeps the team's inventory as item ID to count, plus the set of every item ID ever received and
 * a map of equipment development values (ID to exp). Items come in through Insert or Add, which
 * show a tip, clamp the stack to the item's m_MaxPlex, mark the ID as received and may fill the
 * controlled player's quick drug slots. Dec, Remove and SetItemCount change counts with the same
 * clamp and leave zero-count entries in place until ClearEmpty drops them. The Get*Data methods
 * and SetData turn the three collections into serializable lists and back for saving.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Bag
{
    Dictionary<int, int> _items = new Dictionary<int, int>();
    /// <summary>
    /// 兵器或衣服发育属性
    /// </summary>
    Dictionary<int, int> _teamEquipDevAttrs = new Dictionary<int, int>();
    /// <summary>
    /// 获得过的物品集合, 清理背包后也有效, 采集百分比要统计
    /// </summary>
    HashSet<int> _OnceItems = new HashSet<int>();

    /// <summary>
    /// Returns the live dictionary itself, so a caller that writes to it skips the m_MaxPlex clamp
    /// and the received-set bookkeeping.
    /// </summary>
    public Dictionary<int, int> items { get { return _items; } }

    #region 物品数量
    /// <summary>
    /// Money is simply the stack of item 10210000, so it is clamped to that item's m_MaxPlex like
    /// any other stack.
    /// </summary>
    public int money
    {
        set { SetItemCount(10210000, value); }
        get { return ItemCount(10210000); }
    }
    #endregion

    public void Clear()
    {
        _items.Clear();
        _teamEquipDevAttrs.Clear();
        _OnceItems.Clear();
    }
    /// <summary>
    /// 特殊物品百分比
    /// </summary>
    public float SpecialPercent()
    {
        float v = 0;
        // Counts the collection-set items that were ever received: for example, 3 of 12 gives
        // 0.25. Received IDs stay counted after their stack drops to zero or is removed by
        // ClearEmpty, but Clear empties them.
        foreach (ItemData idata in ResMgr.collectSet.m_Items)
        { if (_OnceItems.Contains(idata.ID)) v += 1; }
        return v / ResMgr.collectSet.m_Items.Length;
    }

    public enum Resean
    {
        拾取, 返包, 炼化成功, 炼化失败,
    }

    public void Insert(int id, int num, Resean r)
    {
        // Resolves the ID to its item data through ResMgr.QueryItem, then takes the same path as
        // Add.
        Add(ResMgr.QueryItem(id), num, r);
    }
    public void Add(ItemData idata, int num , Resean r = Resean.拾取)
    {
        // The tip shows the requested num, not the amount actually stored: adding 5 to a stack at
        // 98 with m_MaxPlex 99 shows 5 but stores 99.
        ShowTip(idata, num, r);
        // Stacks are clamped to 0..m_MaxPlex, a new entry as well as an existing one.
        if (_items.ContainsKey(idata.ID))
            _items[idata.ID] = Mathf.Clamp(_items[idata.ID] + num, 0, idata.m_MaxPlex);
        else
            _items.Add(idata.ID, Mathf.Clamp(num, 0, idata.m_MaxPlex));

        // Recorded whatever num is, because the set means "seen at least once", not "held now".
        _OnceItems.Add(idata.ID);

        GUIDE(idata);
    }
    void GUIDE(ItemData idata)
    {
        // Medicine with subType 0 becomes the player's drugCut and subType 1 becomes jieyaoCut,
        // each only while its game event (90 or 92) is not yet in ResMgr.gevent.
        if (idata.MainType == ItemData.iType.药品类 && idata.subType == 0)
        {
            if (!ResMgr.gevent.Contains(90))
                ResMgr.curCtrlPlayer.drugCut = idata as ItemDrugData;
        }
        else if (idata.MainType == ItemData.iType.药品类 && idata.subType == 1)
        {
            if (!ResMgr.gevent.Contains(92))
                ResMgr.curCtrlPlayer.jieyaoCut = idata as ItemDrugData;
        }
    }


    /// <summary>
    /// Takes one unit away; an unknown ID is ignored, and a stack that reaches 0 keeps its entry
    /// until ClearEmpty.
    /// </summary>
    public void Dec(int id)
    {
        if (_items.ContainsKey(id))
        {
            ItemData idata = ResMgr.QueryItem(id);
            _items[id] = Mathf.Clamp(_items[id] - 1, 0, idata.m_MaxPlex);
        }
    }

    /// <summary>
    /// Same as Dec with an amount; removing more than is held stops at 0.
    /// </summary>
    public void Remove(int id, int num)
    {
        if (_items.ContainsKey(id))
        {
            ItemData idata = ResMgr.QueryItem(id);
            _items[id] = Mathf.Clamp(_items[id] - num, 0, idata.m_MaxPlex);
        }
    }

    /// <summary>
    /// TryGetValue leaves count at 0 for a missing ID, so absent items report 0.
    /// </summary>
    public int ItemCount(int id)
    {
        int count = 0;
        _items.TryGetValue(id, out count);
        return count;
    }

    /// <summary>
    /// Same clamp as Add, for a new entry as well as an existing one.
    /// </summary>
    public void SetItemCount(int id, int num)
    {
        // Unlike Dec and Remove, this looks up the item data even for an absent ID and creates the
        // entry, even with a count of 0.
        ItemData idata = ResMgr.QueryItem(id);
        if (_items.ContainsKey(id))
            _items[id] = Mathf.Clamp(num, 0, idata.m_MaxPlex);
        else
            _items.Add(id, Mathf.Clamp(num, 0, idata.m_MaxPlex));
    }

    public void ClearEmpty()
    {
        // Keys are gathered first because removing from a Dictionary while enumerating it throws.
        List<int> delList = new List<int>();
        foreach (KeyValuePair<int, int> entry in _items)
            if (entry.Value == 0) delList.Add(entry.Key);
        delList.ForEach(delegate(int id) { _items.Remove(id); });
    }

    void ShowTip(ItemData idata, int num, Resean r)
    {
        // Only pickup and failed refining show a tip; 返包 and 炼化成功 change the stack silently.
        switch (r)
        {
            case Resean.拾取: ShowTip(idata, num, "获得", 2.0f); break;
            case Resean.炼化失败: ShowTip(idata, num, "<color=red>炼制失败</color>，获得", 5.0f); break;
        }
    }
    void ShowTip(ItemData idata, int num, string preTip, float dur)
    {
        // The two flags are checked on their own, so one item can show both tips or neither.
        if (idata.BitMask.CenterTip)
            ResMgr.ShowCenterTip(preTip + BaseFun.GetCenterTip(idata, num), dur, true);
        if (idata.BitMask.RollTip)
            ResMgr.UI_RollTip.ShowText(idata.Icon, idata.Name, num);
    }
    #region 序列化
    [Serializable]
    public struct Item
    {
        public int ID;
        public int Num;
    }

    /// <summary>
    /// Each collection is replaced, with counts loaded as given and not clamped; a repeated ID in
    /// any list makes Dictionary.Add throw partway through.
    /// </summary>
    public void SetData(List<Item> ids, List<int> onceIDs, List<DevelopAttr> dAttrs)
    {
        _items.Clear();
        ids.ForEach(delegate(Item x) { _items.Add(x.ID, x.Num); });
        _OnceItems.Clear();
        onceIDs.ForEach(delegate(int x) { _OnceItems.Add(x); });

        _teamEquipDevAttrs.Clear();
        dAttrs.ForEach(delegate(DevelopAttr x) { _teamEquipDevAttrs.Add(x.ID, x.Exp); });
    }

    public List<Item> GetItemsData()
    {
        List<Item> ids = new List<Item>();
        foreach (KeyValuePair<int, int> entry in _items)
            ids.Add(new Item { ID = entry.Key, Num = entry.Value });
        return ids;
    }

    public List<int> GetOnceItemsData()
    {
        // Returns a copy, so changing the list does not touch the received set.
        return new List<int>(_OnceItems);
    }

    public List<DevelopAttr> GetTeamEquipDevelopData()
    {
        List<DevelopAttr> eAttrs = new List<DevelopAttr>();
        foreach (KeyValuePair<int, int> entry in _teamEquipDevAttrs)
            eAttrs.Add(new DevelopAttr { ID = entry.Key, Exp = entry.Value });
        return eAttrs;
    }
    #endregion
}
