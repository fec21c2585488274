using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// An equipment or skill slot: a Button with an "Icon" child Image and an optional Text that shows
/// the owner's proficiency through the format. Hovering sends OnMouseOver/OnMouseExit with the bound
/// item or skill to the ancestors.
/// </summary>
public class IcoButton : UIBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Action<GameObject> onClick;

    Image _icon;
    Text _text;
    string _format;
    UnityEngine.Object _data;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() => { if (onClick != null) onClick(gameObject); });
    }

    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        SendMessageUpwards("OnMouseOver", _data, SendMessageOptions.DontRequireReceiver);
    }

    void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
    {
        SendMessageUpwards("OnMouseExit", _data, SendMessageOptions.DontRequireReceiver);
    }

    public void SetData(ItemEquipData item, Equip owner = null)
    {
        Show(item, item ? item.Icon : null, owner != null && item ? owner.QueryDevelop(item.ID) : -1);
    }

    public void SetData(SkillNode skill, Skill owner)
    {
        Show(skill, skill ? skill.Icon : null, owner != null && skill ? owner.QueryDevelop(skill.ID) : -1);
    }

    /// <summary>
    /// A negative develop value, or an empty format, leaves the text empty.
    /// </summary>
    void Show(UnityEngine.Object data, Sprite icon, int develop)
    {
        _data = data;
        _icon.sprite = icon;
        _icon.gameObject.SetActive(data);
        if (_text)
            _text.text = develop >= 0 && _format != string.Empty ? string.Format(_format, develop) : string.Empty;
    }

    /// <summary>
    /// Plays the "Cutin" state when the slot has an Animator.
    /// </summary>
    public void CutinEffect(ItemData item)
    {
        Animator ani = GetComponent<Animator>();
        if (ani)
            ani.Play("Cutin");
    }

    public static IcoButton Get(Button bt, string format)
    {
        IcoButton c = bt.GetComponent<IcoButton>();
        if (!c)
        {
            c = bt.gameObject.AddComponent<IcoButton>();
        }
        c._icon = bt.transform.Find("Icon").GetComponent<Image>();
        c._text = bt.GetComponentInChildren<Text>();
        c._format = format;
        return c;
    }
}
