/*
 * Equipment panel: one bound player drives three views, plus a UI model under Camera/BindPoint.
 * The views cover the equipped slots, the attributes and an equipment bag. A role switch rebuilds
 * the model and rebinds all three views. Putting an item on or taking one off changes the player's
 * m_Equip, then refreshes each view from the player.
 */
using UnityEngine;

public class UIF_MainEquipPanel : MainBase
{
    SwitchRoleView _srView;

    Player _bindPlayer;
    Transform _bindPoint;

    RoleEquipView _equipView = new RoleEquipView();
    EquipAttrView _attrView = new EquipAttrView();
    EquipBagView _eBagView = new EquipBagView();

    void Awake()
    {
        Transform tr = transform;

        _bindPoint = tr.Find("Camera/BindPoint");

        _equipView.Init(tr.Find("EquipView"));
        _attrView.Init(tr.Find("AttrView"));
        _eBagView.Init(tr.Find("BagView"));

        _srView = SwitchRoleView.Get(tr.Find("SwitchRole"));
    }

    void OnMouseOver(object obj)
    {
        _eBagView.ClearSel();
        _eBagView.SetData(obj as ItemData);
    }

    void OnMouseExit(object obj)
    {
        _eBagView.ClearSel();
        // The cast picks the ItemData overload of SetData rather than the Player one.
        _eBagView.SetData((ItemData)null);
    }

    void OnSwitchRole(Player p)
    {
        _bindPlayer = p;

        // Old children are destroyed first so only one model hangs from the bind point; SetParent
        // with false keeps the prefab's local placement.
        BaseFun.DestroyAllChild(_bindPoint, false);

        GameObject model = Instantiate(p.data.uiModel);
        model.transform.SetParent(_bindPoint, false);

        _equipView.SetData(p);
        _attrView.SetData(p);
        _eBagView.SetData(p);
    }

    public void OnSelItem(ItemData p)
    {
        if (_bindPlayer)
        {
            _equipView.SetData(p);
            _attrView.SetData(p);
            _eBagView.SetData(p);
        }
    }

    void OnItemPuton(ItemData item)
    {
        ItemEquipData pe = item as ItemEquipData;

        _bindPlayer.m_Equip.PutOn(pe);

        _equipView.SetData(_bindPlayer);      
        _equipView.CutinEffect(item);     

        _attrView.SetData(_bindPlayer);
        _eBagView.SetData(_bindPlayer);
    }

    void OnItemTakeoff(ItemData item)
    {
        // The item's subType, cast to ItemEquipData.iSubType, picks the slot to empty.
        _bindPlayer.m_Equip.TakeOff((ItemEquipData.iSubType)item.subType);

        _equipView.SetData(_bindPlayer);
        _attrView.SetData(_bindPlayer);
        _eBagView.SetData(_bindPlayer);
    }

    void OnPageSelected(PageButton p)
    {
        _eBagView.OnPageSelected(p);
    }

    public void Show(ItemData item)
    {
        base.Show();

        _srView.SelectByItem(item);

        _eBagView.SelectPageByItem(item);
    }
}
