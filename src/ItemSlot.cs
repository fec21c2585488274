using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// An item icon slot on a Button with an "Icon" child. A click reports the bound item to its view.
/// </summary>
public class ItemSlot : UIBehaviour, IPointerClickHandler
{
    protected ItemData _bindData;
    protected Button _bt;
    protected Image _icon;
    protected SlotView _view;

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        OnClick();
    }

    public virtual void OnClick()
    {
        _view.OnSlotClick(_bindData);
    }

    /// <summary>
    /// A null item empties the slot and hides the icon.
    /// </summary>
    public void SetItem(ItemData item)
    {
        _bindData = item;
        _icon.sprite = item ? item.Icon : null;
        _icon.gameObject.SetActive(item);
    }

    public static ItemSlot Get(Button bt, SlotView view)
    {
        ItemSlot c = bt.GetComponent<ItemSlot>();
        if (!c)
        {
            c = bt.gameObject.AddComponent<ItemSlot>();
        }
        c._bt = bt;
        c._icon = bt.transform.Find("Icon").GetComponent<Image>();
        c._view = view;
        return c;
    }
}
