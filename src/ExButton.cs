/*
 * Get adds or reuses one ExButton per Button and stores that Button, which the down handler reads
 * to check interactability. Each callback is optional and receives the button's own GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Pointer down, up and exit callbacks on a Button. Down is ignored while the button is not
/// interactable.
/// </summary>
public class ExButton : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public Action<GameObject> onClickDown;
    public Action<GameObject> onClickUp;
    public Action<GameObject> onExit;

    Button _bt;
    public Button button { get { return _bt; } }

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        if (onClickDown != null && _bt.interactable) onClickDown(gameObject);
    }

    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
        if (onClickUp != null) onClickUp(gameObject);
    }

    void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
    {
        if (onExit != null) onExit(gameObject);
    }

    public static ExButton Get(Button bt)
    {
        ExButton c = bt.GetComponent<ExButton>();
        if (!c)
        {
            c = bt.gameObject.AddComponent<ExButton>();
        }
        // Set on every call, even when the component already existed, because OnPointerDown reads
        // it.
        c._bt = bt;
        return c;
    }
}
