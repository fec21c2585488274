/*
 * Pairs the skill list with an info text and a row of page buttons. A page selection sets the
 * list's skill type, and the skill the list selects arrives through OnSelSkill and fills the info
 * text. Get adds the component and runs Init once, and SetData does nothing before Init or with a
 * null player.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SkillListView : UIBehaviour, IView
{
    PageGroup _pages;
    SkillList _skillList;
    Text _itemInfo;

    /// <summary>
    /// Page button indices map in this order; the 天赋 page lists skills of type 领悟.
    /// </summary>
    enum PageIdx
    {
        招式,
        心法,
        天赋,
    }
    bool bInit = false;
    Transform _tr;
    Player _bindPlayer;
    public void Init(Transform tr)
    {
        bInit = true;
        _tr = tr;
        _skillList = SkillList.Get(_tr.FindChild("SkillRect").GetComponent<ScrollRect>());
        _skillList.filter = ISkill.MainType.招式;
        _itemInfo = _tr.Find("Info").GetComponentInChildren<Text>();
        _itemInfo.text = string.Empty;
        _pages = _tr.Find("PageBts").GetComponent<PageGroup>();
        _pages.Init();        
    }

    /// <summary>
    /// The list only stores the player here.
    /// </summary>
    public void SetData(Player p)
    {
        if (bInit && p)
        {
            _bindPlayer = p;
            _skillList.SetPlayer(p);
            _pages.Refrash();
        }
    }

    public void SelectPage(int pidx)
    {
        _pages.SelPage(pidx);
    }

    /// <summary>
    /// Fills the info text with the item's content and its tip on the next line.
    /// </summary>
    void OnSelItem(ItemData p)
    {
        if (p && _itemInfo)
            _itemInfo.text = p.GetContent() + "\n" + p.GetTip();
    }

    void OnSelSkill(ISkill p)
    {
        if (p && _itemInfo)
        {
            _itemInfo.text = p.Content+"\n"+p.GetTip();
        }
    }

    /// <summary>
    /// The info text is cleared. Changing the filter does not rebuild the list; the new type is
    /// used at the list's next Refresh. An index outside the three pages leaves the filter
    /// unchanged.
    /// </summary>
    void OnPageSelected(PageButton p)
    {
        _itemInfo.text = string.Empty;
        switch ((PageIdx)p.GetIndex())
        {
            case PageIdx.招式: _skillList.filter = ISkill.MainType.招式; break;
            case PageIdx.心法: _skillList.filter = ISkill.MainType.心法; break;
            case PageIdx.天赋: _skillList.filter = ISkill.MainType.领悟; break;
        }
    }

    public static SkillListView Get(Transform tr)
    {
        SkillListView svl = tr.GetComponent<SkillListView>();
        if (!svl)
        {
            svl = tr.gameObject.AddComponent<SkillListView>();
            svl.Init(tr);
        }
        return svl;
    }
}
