/*
 * Tracks skill-book study for one Player. Only one book is active at a time, in _curCult; progress
 * on other books stays in cultList by item ID. SetBook first saves the active book's exp through
 * Rest and then loads the new book's saved exp. OnAddExp raises progress only for the matching
 * ExpType and grants the book's skill when expCultivate is reached. GetData and SetData save and
 * restore everything, with the active book first.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cultivation
{
    [System.Serializable]
    public class Node
    {
        public int id = 0;
        public int exp = 0;
        public ItemSpeData book { get; set; }
        public void Clear()
        {
            id = 0;
            exp = 0;
            book = null;
        }
    }
    Node _curCult = new Node();
    public Node curCult { get { return _curCult; } }

    Dictionary<int, int> cultList = new Dictionary<int, int>();
    Player _owner ;

    public void Init(Player p)
    {
        _owner = p;
    }
    public void SetBook(ItemSpeData item)
    {
        Rest();

        int id = item.ID;

        _curCult.id = id;
        _curCult.exp = cultList.ContainsKey(id) ? cultList[id] : 0;
        _curCult.book = item;
    }
    public void Rest()
    {
        int id = _curCult.id;
        // An id of 0 means no book is active, so there is nothing to save.
        if (id != 0)
        {
            if (cultList.ContainsKey(id)) cultList[id] = _curCult.exp;
            else cultList.Add(id, _curCult.exp);
        }
        _curCult.Clear();
    }
    public void OnAddExp(int exp, ExpType eType)
    {
        // Experience of another type, or with no book active, is ignored.
        if (_curCult.book == null || eType != _curCult.book.expType) return;
        // Once exp is capped at expCultivate, more exp does nothing, so the skill is granted only
        // once per book.
        if (_curCult.exp < _curCult.book.expCultivate)
        {
            _curCult.exp += exp;
            if(_curCult.exp >= _curCult.book.expCultivate)
            {
                _curCult.exp = _curCult.book.expCultivate;
                ResMgr.ShowCenterTip("习得" + BaseFun.GetCenterTip(_curCult.book.skill), 5.0f, true);
                _owner.m_Skill.SkillGet(_curCult.book.skill, true);
            }
        }
    }

    public List<DevelopAttr> GetData()
    {
        List<DevelopAttr> ds = new List<DevelopAttr>();
        // The active entry always comes first, even as id 0 with no book, because SetData reads
        // index 0 as the active book.
        ds.Add(new DevelopAttr { ID = _curCult.id, Exp = _curCult.exp});
        foreach (KeyValuePair<int, int> k in cultList)
        {
            // The active book is skipped here because cultList may hold an older value for it, and
            // the live one was already written at index 0.
            if (k.Key != _curCult.id) ds.Add(new DevelopAttr { ID = k.Key, Exp = k.Value });
        }
            return ds;
    }
    public void SetData(List<DevelopAttr> data)
    {
        cultList.Clear();
        _curCult.Clear();
        data.ForEach(delegate(DevelopAttr n) { cultList.Add(n.ID, n.Exp); });
        // SetBook's Rest finds id 0 after the Clear above, then reloads the active book's exp from
        // the cultList just filled.
        if (data.Count > 0) if (data[0].ID != 0) { SetBook(ResMgr.QueryItem(data[0].ID) as ItemSpeData); }
    }
}
