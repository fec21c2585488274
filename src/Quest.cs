/*
 * Tracks pending and finished quests in two tables keyed by a combined ID, plus a running
 * finishCount. AddQuest fills the pending table, and AddHistory moves an entry to history through
 * RemoveQuest. The Node lists round-trip both tables for saving.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class Quest
{
    [Serializable]
    public class Node
    {
        public QuestType type;
        public int ID;
        public string title;
        public string content;

        public string GetQuestTitle()
        {
            return title;
        }
        public string GetQuestTip()
        {
            // Shows the type's tip and a colon, then the content on a new line indented by two
            // ideographic spaces.
            return string.Format("{0}：\n\u3000\u3000{1}", QuestTypeTip.tip(type), content);
        }
    }
    public int finishCount { get; set; }

    Dictionary<int, Node> _qWaitfor = new Dictionary<int, Node>();
    Dictionary<int, Node> _qHistory = new Dictionary<int, Node>();

    public Dictionary<int, Node> wait
    {
        get { return _qWaitfor; }
    }
    public Dictionary<int, Node> his
    {
        get { return _qHistory; }
    }

    public void Clear()
    {
        _qWaitfor.Clear();
        _qHistory.Clear();
    }

    public void AddQuest(QuestType qType,int id,string title, string content)
    {
        // The key adds the type's value times 1000000: type value 2 and id 15 give 2000015.
        // Node.ID holds this combined key.
        id += (int)qType * 1000000;
        if (!_qWaitfor.ContainsKey(id))
        {
            _qWaitfor.Add(id, new Node
            {
                type = qType,
                ID = id,
                title = title,
                content = content,
            });
        }
        else
        {
            // A duplicate is only logged, and the existing quest is kept.
            Debug.LogError(string.Format("任务已存在[{0}]{1}", id, content));
        }
    }
    public void AddHistory(QuestType qType, int id,string title, string content)
    {
        Node node = RemoveQuest(qType, id);
        id += (int)qType * 1000000;
        // Empty content reuses the removed pending node, which is null if that quest was not
        // pending. A key already in history makes Add throw.
        _qHistory.Add(id, content.Length == 0 ? node : new Node
        {
            type = qType,
            ID = id,
            title = title,
            content = content,
        });
    }
    public Node RemoveQuest(QuestType qType, int id)
    {
        id += (int)qType * 1000000;
        // finishCount rises on every call, even when no pending quest is found.
        finishCount++;
        Node node = null;
        if (_qWaitfor.ContainsKey(id))
        {
            node = _qWaitfor[id];
            _qWaitfor.Remove(id);
        }
        return node;
    }

    public void SetData(int finishCount ,List<Node> wait, List<Node> his)
    {
        this.finishCount = finishCount;
        _qWaitfor.Clear();
        wait.ForEach(x =>
        {
            // Saved nodes already hold the combined key in ID, so no offset is added here.
            _qWaitfor.Add(x.ID, x);
        });
        _qHistory.Clear();
        his.ForEach(x =>
        {
            _qHistory.Add(x.ID, x);
        });
    }
    public List<Node>GetWaitData()
    {
        List<Node> lst = new List<Node>();
        foreach (var item in _qWaitfor)
        {
            lst.Add(item.Value);
        }
        return lst;
    }
    public List<Node> GetHistoryData()
    {
        List<Node> lst = new List<Node>();
        foreach (var item in _qHistory)
        {
            lst.Add(item.Value);
        }
        return lst;
    }
}
