/*
 * A shortcut slot. When clicked while it holds an item, it asks its ancestors to clear the
 * matching shortcut, then empties itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShortCutSlot : ItemSlot
{
    #region IVIew<ItemData>Impl
    public override void OnClick(){
        if (_bindData){
            // Only these two main types notify ancestors, and a missing receiver is ignored; any
            // other item is just cleared.
            if (_bindData.MainType == ItemData.iType.药品类)
                SendMessageUpwards("ClearDrugCut", SendMessageOptions.DontRequireReceiver);
            else if (_bindData.MainType == ItemData.iType.投掷类)
                SendMessageUpwards("ClearDartsCut", SendMessageOptions.DontRequireReceiver);
            SetItem(null);
        }
    }
    #endregion

    public static ShortCutSlot Get(Transform tr, SlotView view){
        Button bt = tr.GetComponentInChildren<Button>();
        ShortCutSlot c = bt.GetComponent<ShortCutSlot>();
        if (!c)
        {
            c = bt.gameObject.AddComponent<ShortCutSlot>();
        }
        // The button, icon and view are rebound on every Get, even when the component already
        // existed.
        c._bt = bt;
        c._icon = c.transform.Find("Icon").GetComponent<Image>();
        c._view = view;
        return c;
    }
}
