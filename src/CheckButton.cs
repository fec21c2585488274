/*
 * Turns a Button into a selectable list entry. Hover sends OnDragButtonSelected and click sends
 * OnDragButtonClicked up the hierarchy, with no receiver required. Selection is shown only by
 * making the button non-interactable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CheckButton : UIBehaviour, IPointerClickHandler, IPointerEnterHandler
{
    Button _bt;
    
    #region ISelectHandler
    
    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        SendMessageUpwards("OnDragButtonSelected", this, SendMessageOptions.DontRequireReceiver);
    }
    // This event is called by BaseInputModule when you hover over an object when using the standalone inputmodule, or a TouchSupported inputmodule.
    #endregion

    #region IPointerClickHandler
    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        SendMessageUpwards("OnDragButtonClicked", this, SendMessageOptions.DontRequireReceiver);
    }
    #endregion
    
    /// <summary>
    /// Selection is stored as interactable being false, so any disabled button reads as selected.
    /// </summary>
    public bool isSel
    {
        get
        {
            return !_bt.interactable;
        }
    }

    public object bindData { get; set; }
    public Button button { get { return _bt; } }
    public void OnSelect()
    {
        _bt.interactable = false;
    }
    public void OnDeselect(CheckButton newButtn)
    {
        _bt.interactable = true;
    }

    /// <summary>
    /// Reuses an existing component, overwrites bindData with pdata (null when omitted) and makes
    /// the button interactable again, so calling Get clears any selection.
    /// </summary>
    static public CheckButton Get(Button go, object pdata = null)
    {
        var p = go.GetComponent<CheckButton>();
        if (!p)
        {
            p = go.gameObject.AddComponent<CheckButton>();
        }
        p.bindData = pdata;
        p._bt = go;
        p._bt.interactable = true;
        return p;
    }
}
