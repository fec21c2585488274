/*
 * Lists one node, made of title and tip, for each entry of Team.Get.quest.wait. ListView pulls
 * them through GetData, and SetData only triggers a refresh once Init has run and the player is
 * not null.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class TeamQuestView : IView
{
    bool bInit = false;
    ListView _strList;
    public void Init(Transform tr)
    {
        bInit = true;
        _strList = tr.Find("StrRect").gameObject.AddComponent<ListView>();
        _strList.Init(true, GetData, "ItemTemplate", "Invalid");
    }

    List<ListView.INode> GetData()
    {
        List<ListView.INode> ls = new List<ListView.INode>();
        // Rows follow the dictionary's enumeration order.
        foreach (var n in Team.Get.quest.wait.Values)
        {
            ls.Add(new StringListNode(n.GetQuestTitle(), n.GetQuestTip()));
        }
        return ls;
    }

    public void SetData(Player p)
    {
        if (bInit && p)
        {
            _strList.Refrash();
        }
    }
}
