/*
 * Ties a tab button to a panel. A click sends OnPageButtonClicked up the hierarchy, where a group
 * decides the selection and calls OnSelect or OnDeselect. Selecting disables the button and shows
 * the panel and any IPage under it, and deselecting reverses that.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PageButton : UIBehaviour, IPointerClickHandler
{
    Button _bt;
    IPage _bindPage;
    GameObject _bindGO;
    int _index = -1;

    #region InterfaceImpl
    void IPointerClickHandler.OnPointerClick(PointerEventData eventData){
        SendMessageUpwards("OnPageButtonClicked", this);
    }
    #endregion

    public void HideGO(){
        if (_bindGO)
            _bindGO.SetActive(false);
        if (_bindPage != null)
            _bindPage.Hide();
    }

    public void ShowGO(){
        if (_bindGO)
            _bindGO.SetActive(true);
        if (_bindPage != null)
            _bindPage.Show();
    }

    public int GetIndex(){
        return _index;
    }

    public void OnSelect(){
		SendMessageUpwards("OnPageSelected", this, SendMessageOptions.DontRequireReceiver);
        _bt.interactable = false;
        ShowGO();
    }

    public void OnDeselect(PageButton newButtn){
        // Passing null, as PageGroup.Reset does, always counts as a different button, so the page
        // hides.
        if(newButtn != this){
            HideGO();
            _bt.interactable = true;
        }
    }

    public static PageButton Get(Button go, GameObject bindPanel, int idx){
        PageButton a = go.GetComponent<PageButton>();
        if (!a)
        {
            a = go.gameObject.AddComponent<PageButton>();
        }

        // These fields are rebound on every call, even when the component already existed, so Get
        // can rebind a button to a new panel and index.
        a._bt = go;
        a._bt.interactable = true;
        a._bindGO = bindPanel;
        a._bindPage = bindPanel ? bindPanel.GetComponentInChildren<IPage>() : null;
        a._index = idx;

        return a;
    }
}
