/*
 * Inventory panel: a page group sets BagView's filter and subfilter sets to choose which items are
 * listed. Selecting an item fills the icon and text detail area. The item actions work on the
 * player bound by the last role switch. Using an item runs OnUse for two main types only and
 * refreshes the list when the stack runs out, and shortcut actions store the item in one of the
 * bound player's quick slots.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIF_MainBagPanel : MainBase
{
    public enum PageIdx
    {
        全部,
        装备,
        消耗品,
        图谱,
        秘籍,
        材料,
        特殊
    }

    PageGroup _pages;
    SwitchRoleView _srView;
    BagView _bagView;

    Image _itemIcon;
    Text _itemInfo;
    Text _money;

    /// <summary>
    /// Set only by OnSwitchRole; item use, shortcuts and the development tip all act on this
    /// player.
    /// </summary>
    Player _bindPlayer;

    void Awake()
    {
        Transform tr = transform;

        _itemIcon = tr.Find("ItemAttrView/Icon").GetComponent<Image>();
        _itemIcon.gameObject.SetActive(false);
        _itemIcon.sprite = null;

        _itemInfo = tr.Find("ItemAttrView/Text").GetComponent<Text>();
        _itemInfo.text = string.Empty;

        _money = tr.Find("Money/Text").GetComponent<Text>();
        // Money is read here and again on every OnSelItem call.
        _money.text = Singleton<Team>.Get.bag.money.ToString();

        _bagView = BagView.Get(tr.Find("BagView/ItemRect").GetComponent<ScrollRect>());

        _bagView.subfilter = null;
        _bagView.filter = null;

        _srView = SwitchRoleView.Get(tr.Find("SwitchRole"));

        tr.Find("CloseButton").GetComponent<Button>().onClick.AddListener(OnClose);

        _pages = tr.Find("BagView/PageBts").GetComponent<PageGroup>();
        _pages.Init();
    }

    void OnSwitchRole(Player p)
    {
        _bindPlayer = p;
        _bagView.SetData(p);
    }

    void OnSelItem(ItemData p)
    {
        if (p)
        {
            _itemIcon.gameObject.SetActive(true);
            _itemIcon.sprite = p.Icon;
            _itemInfo.text = p.GetContent() + "\n" + p.GetTip();

            ItemEquipData e = p as ItemEquipData;
            // The as cast gives null for items that are not equipment, so the development tip is
            // added only for equipment whose m_DevelopMax is above zero.
            if (e && e.m_DevelopMax > 0) 
                _itemInfo.text += e.GetDevTip(_bindPlayer);
        }
        else
        {
            _itemIcon.gameObject.SetActive(false);
            _itemIcon.sprite = null;
            _itemInfo.text = string.Empty;
        }

        _money.text = Singleton<Team>.Get.bag.money.ToString();
    }

    void OnItemPuton(ItemData p)
    {
        OnClose();

        ResMgr.UI_MainEquip.Show(p);
    }

    void OnItemUse(ItemData p)
    {
        switch (p.MainType)
        {
            case ItemData.iType.药品类:
                p.OnUse(_bindPlayer);
                break;
            case ItemData.iType.特殊类:
                p.OnUse(_bindPlayer);
                break;
            default:
                Debug.Log("未定义行为!");
                break;
        }

        // The list is refreshed only when the last item of that ID is used up; a stack that just
        // shrinks is not redrawn here.
        if (Singleton<Team>.Get.bag.ItemCount(p.ID)==0)
            _bagView.Refrash();
    }

    void OnItemShortcut(ItemData p)
    {
        switch (p.MainType)
        {
            case ItemData.iType.药品类:
                // subType 0 goes to drugCut and 1 to jieyaoCut; other sub types and other main
                // types set nothing.
                switch (p.subType)
                {
                    case 0:
                        _bindPlayer.drugCut = p as ItemDrugData;
                        break;
                    case 1:
                        _bindPlayer.jieyaoCut = p as ItemDrugData;
                        break;
                    default:
                        break;
                }
                break;
            case ItemData.iType.投掷类:
                _bindPlayer.dartsCut = p as ItemDartData;
                break;
            default:
                break;
        }
    }

    void OnPageSelected(PageButton p)
    {
        // Clearing the detail first stops an item from the previous page staying on show.
        OnSelItem(null);

        // GetIndex is compared with PageIdx values, so the page buttons must be in the same order
        // as the enum.
        switch (p.GetIndex())
        {
            case (int)PageIdx.全部:
                _bagView.subfilter = null;
                _bagView.filter = null;
                break;
            case (int)PageIdx.装备:
                _bagView.filter = new HashSet<int> { (int)ItemData.iType.普通装备类, (int)ItemData.iType.武器类 };
                _bagView.subfilter = null;
                break;
            case (int)PageIdx.消耗品:
                _bagView.filter = new HashSet<int> { (int)ItemData.iType.药品类, (int)ItemData.iType.投掷类 };
                _bagView.subfilter = null;
                break;
            case (int)PageIdx.图谱:
                // This page and the two below share the same filter and are told apart only by
                // their subfilter sets: {2, 3, 4, 5, 6}, {1} and {0, 8}.
                _bagView.filter = new HashSet<int> { (int)ItemData.iType.任务类 };
                _bagView.subfilter = new HashSet<int> { 2, 3, 4, 5, 6 };
                break;
            case (int)PageIdx.秘籍:
                _bagView.filter = new HashSet<int> { (int)ItemData.iType.任务类 };
                _bagView.subfilter = new HashSet<int> { 1 };
                break;
            case (int)PageIdx.材料:
                _bagView.filter = new HashSet<int> { (int)ItemData.iType.铸造类 };
                _bagView.subfilter = null;
                break;
            case (int)PageIdx.特殊:
                _bagView.filter = new HashSet<int> { (int)ItemData.iType.任务类 };
                _bagView.subfilter = new HashSet<int> { 0, 8 };
                break;
            default:
                break;
        }
    }

    public void Show(PageIdx page)
    {
        base.Show();

        _pages.SelPage((int)page);
    }

    public void Close()
    {
        OnClose();
    }
}
