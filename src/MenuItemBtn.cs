/*
 * Attaches pointer handling to a UI Button so callers can hook press, release, exit and
 * completed-click callbacks, each receiving the button's GameObject. Hovering turns on an Outline
 * on the button's target graphic, but only while the button is interactable. Instances come from
 * Get, which adds the component and binds the button and outline only when it adds it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MenuItemBtn : MonoBehaviour,IPointerEnterHandler,IPointerDownHandler,IPointerUpHandler,IPointerExitHandler
{
    Button _bt;
    Outline _ol;
    public System.Action<GameObject> onClickDown, onClickUp, onExit,onClicked;
    public void OnPointerDown(PointerEventData eventData){
        if (_bt.interactable && onClickDown != null)
            onClickDown(this.gameObject);
        _pressed = true;
    }
    /// <summary>
    /// Set on press and cleared on release or exit, so onClicked fires only when the press and the
    /// release both happen without the pointer leaving the button.
    /// </summary>
    bool _pressed = false;
    public void OnPointerUp(PointerEventData eventData){
        if (_bt.interactable && onClickUp != null)
            onClickUp(this.gameObject);
        if (_pressed && _bt.interactable && onClicked != null)
            onClicked(this.gameObject);
        _pressed = false;
    }
    public void OnPointerEnter(PointerEventData eventData){

        _ol.enabled = _bt.interactable;
    }
    public void OnPointerExit(PointerEventData eventData){
        _ol.enabled = false;
        if (_bt.interactable && onExit != null)
            onExit(this.gameObject);
        _pressed = false;
    }

    public void SetText(string t){
        this.transform.Find("Info").GetComponent<Text>().text = t;
    }

    public static MenuItemBtn Get(Button go){
        MenuItemBtn a = go.GetComponent<MenuItemBtn>();
        if (!a)
        {
            a = go.gameObject.AddComponent<MenuItemBtn>();
            a._bt = go;
            a._ol = go.targetGraphic.GetComponent<Outline>();
            a._ol.enabled = false;
        }
        return a;
    }
}
