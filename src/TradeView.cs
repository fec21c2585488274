/*
 * Declares a view interface for slot clicks and the shop types; Sale is an alias of the first
 * type.
 */
using UnityEngine;
using UnityEngine.UI;

public interface SlotView : IView
{
    void OnSlotClick(ItemData data);
}

public enum TradeType
{
    当铺,
    武器铺,
    防具铺,
    杂货铺,
    药铺,
    酒肆,
    Sale = 当铺
}
