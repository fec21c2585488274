/*
 * Fills a list with one string node per team member's biography. ListView calls GetData to build
 * its rows. SetData ignores which player is passed, beyond the null check, and just refreshes the
 * list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class TeamBiographyView : IView
{
    bool bInit = false;
    ListView _strList;
    public void Init(Transform tr)
    {
        bInit = true;
        // The ListView is added to the StrRect child and given GetData as its source.
        _strList = tr.FindChild("StrRect").gameObject.AddComponent<ListView>();
        _strList.Init(true, GetData, "ItemTemplate", "Invalid");
    }
    private List<ListView.INode> GetData()
    {
        List<ListView.INode> ls = new List<ListView.INode>();
        List<Player> tmp = Team.Get.QueryAllPlayer();
        tmp.ForEach(n =>
        {
            ls.Add(new StringListNode(n.data.biography));
        });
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
