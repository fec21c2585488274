/*
 * Sets up a trade window: the title from the TradeType, the team's money, a price-multiplier
 * toggle group and a TradeBagView over the given item IDs. Show stores its arguments and must run
 * before Init, which reads _tr and _tt. Money changes update the team bag and start a roll from
 * the old amount. Closing runs the caller's callback and then calls bag.ClearEmpty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIF_Trade : EscCloseBase, IView, SlotView
{
    TradeDragRole _dragRole;
    PageGroup _pages;
    TradeBagView _bagView;

    Text _itemInfo;
    Text _money;
    ToggleGroup _tg;//价格乘数

    Transform _tr;
    TradeType _tt;
    List<int> _items;
    System.Action _onClose;
    float _discount = 1;

    /// <summary>
    /// The IView and SlotView members are implemented with empty bodies.
    /// </summary>
    void IView.Init(Transform tr)
    {
    }

    void IView.SetData(Player p)
    {
    }

    void SlotView.OnSlotClick(ItemData data)
    {
    }

    public void Show(TradeType tt, List<int> items, float discount, System.Action onClose)
    {
        base.Show();
        _tt = tt;
        _tr = transform;
        _items = items;
        _discount = discount;
        _onClose = onClose;
        Init();
    }

    void Init()
    {
        _tr.Find("Title/Text").GetComponent<Text>().text = _tt.tip();//交易类型
        _dragRole = _tr.Find("RoleRect").GetComponentInChildren<TradeDragRole>();
        _dragRole.Init();

        _itemInfo = _tr.Find("BagPanel/Info/Text").GetComponent<Text>();//交易物品信息
        _itemInfo.text = string.Empty;
        _money = _tr.Find("Money/Text").GetComponent<Text>();//玩家钱数
        _money.text = Singleton<Team>.Get.bag.money.ToString();
        _tg = _tr.Find("BagPanel/PriceMultiplier").GetComponent<ToggleGroup>();

        // These listeners are added on every Init, that is, on every Show.
        _tr.Find("BagPanel/PriceMultiplier/x10").GetComponent<Toggle>().onValueChanged.AddListener(OnTogglex10);
        _tr.Find("BagPanel/PriceMultiplier/x5").GetComponent<Toggle>().onValueChanged.AddListener(OnTogglex5);
        _tr.Find("BagPanel/PriceMultiplier/x1").GetComponent<Toggle>().onValueChanged.AddListener(OnTogglex1);
        _bagView = TradeBagView.Get(_tr.Find("BagPanel/ItemRect").GetComponent<ScrollRect>(), _tt);
        _bagView.discount = _discount;
        _bagView.tradenumber = 1;
        _bagView.itemset = _items;
        _bagView.subfilter = null;
        _bagView.filter = null;

        _pages = _tr.Find("BagPanel/PageBts").GetComponent<PageGroup>();
        _pages.Init();

    }

    /// <summary>
    /// Only the toggle being checked writes tradenumber; the false event from the toggle being
    /// switched off is ignored, so switching from x5 to x10 leaves 10.
    /// </summary>
    void OnTogglex10(bool bCheck)
    {
        if (bCheck) _bagView.tradenumber = 10;//价格乘数
    }
    void OnTogglex5(bool bCheck)
    {
        if (bCheck) _bagView.tradenumber = 5;//价格乘数
    }
    void OnTogglex1(bool bCheck)
    {
        if (bCheck) _bagView.tradenumber = 1;//价格乘数
    }


    /// <summary>
    /// Adds the sale price to the bag and rolls from the old amount by the positive delta; selling
    /// for 25 with 100 shows 125.
    /// </summary>
    void OnSailItem(int money)
    {
        //出售道具
        int nmoney = Singleton<Team>.Get.bag.money;
        { Singleton<Team>.Get.bag.money += money; }
        _money.text = Singleton<Team>.Get.bag.money.ToString();
        ResMgr.UI_MoneyRoll.Roll(nmoney, money);
    }

    /// <summary>
    /// The mirror of OnSailItem: buying for 30 with 100 leaves 70 and rolls from 100 by -30.
    /// </summary>
    void OnBuyItem(int money)
    {
        int nmoney = Singleton<Team>.Get.bag.money;
        { Singleton<Team>.Get.bag.money -= money; }

        _money.text = Singleton<Team>.Get.bag.money.ToString();
        ResMgr.UI_MoneyRoll.Roll(nmoney, -money);
    }

    void OnSelItem(ItemData p)
    {
        if (p)
        {
            _itemInfo.text = p.GetContent() + "\n" + p.GetTip();
            _dragRole.SetSelItem(p);
        }
        else
        {
            _itemInfo.text = string.Empty;
        }
        // The money label is refreshed on every selection, null included.
        _money.text = Singleton<Team>.Get.bag.money.ToString();
    }

    protected override void OnClose()
    {
        base.OnClose();

        // The caller's callback runs before bag.ClearEmpty.
        if (_onClose != null)
        {
            _onClose();
        }
        Singleton<Team>.Get.bag.ClearEmpty();
    }

}
