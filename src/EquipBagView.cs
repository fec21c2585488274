using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The equipment list of the equipment screen: a BagView of the equipment and fabao items the hero
/// can wear, with tabs (0 all, then one per ItemEquipData.iSubType in order) and an item info area.
/// A click on a row goes up as OnItemPuton through the BagView menu.
/// </summary>
public class EquipBagView : IView
{
    BagView _bagView;
    PageGroup _pages;
    Image _icon;
    Text _info;
    Player _player;

    public void Init(Transform tr)
    {
        _icon = tr.Find("ItemAttrView/Icon").GetComponent<Image>();
        _info = tr.Find("ItemAttrView/Text").GetComponent<Text>();
        SetData((ItemData)null);

        _bagView = BagView.Get(tr.Find("ItemRect").GetComponent<ScrollRect>());
        _bagView.filter = new HashSet<int> { (int)ItemData.iType.装备类, (int)ItemData.iType.法宝类 };
        _bagView.subfilter = null;

        // Init selects tab 0, whose OnPageSelected comes back here through the panel.
        _pages = tr.Find("PageBts").GetComponent<PageGroup>();
        _pages.Init();
    }

    public void SetData(Player p)
    {
        _player = p;
        _bagView.SetData(p);
    }

    /// <summary>
    /// Shows the item's details, as the bag panel does; null clears them.
    /// </summary>
    public void SetData(ItemData item)
    {
        _icon.gameObject.SetActive(item);
        _icon.sprite = item ? item.Icon : null;
        _info.text = item ? item.GetContent() + "\n" + item.GetTip() : string.Empty;

        ItemEquipData e = item as ItemEquipData;
        if (e && e.m_DevelopMax > 0 && _player)
            _info.text += e.GetDevTip(_player);
    }

    public void ClearSel()
    {
        _bagView.SetSel(-1);
    }

    public void OnPageSelected(PageButton p)
    {
        int idx = p.GetIndex();
        _bagView.subfilter = idx > 0 ? new HashSet<int> { idx - 1 } : null;
        _bagView.Refrash();
    }

    /// <summary>
    /// Opens the tab of the item's slot with the item selected.
    /// </summary>
    public void SelectPageByItem(ItemData item)
    {
        ItemEquipData e = item as ItemEquipData;
        _bagView.SelectItem(item);
        _pages.SelPage(e ? e.subType + 1 : 0);
    }
}
