/*
 * Each frame, colors this Text with normalColor or disableColor, depending on whether the Button
 * on it or on a parent is interactable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonText : MonoBehaviour
{
    Button _bt;
    Text _t;
    public Color normalColor = Color.white;
    public Color disableColor = Color.white;

    void Awake()
    {
        _bt = GetComponentInParent<Button>();
        _t = GetComponent<Text>();
    }

    void Update()
    {
        if (_bt.interactable)
        {
            _t.color = normalColor;
        }
        else
        {
            _t.color = disableColor;
        }
    }
}
