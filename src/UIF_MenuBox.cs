/*
 * Shows a vertical menu whose labels map by index to actions; choosing an entry runs its action
 * and destroys the box. Show sizes the frame, reuses or clones row objects, and pushes the box on
 * ResMgr.escStack. Rows can be picked through OnPageSelected, or by up/down and K when keySel is
 * set. Esc picks the last entry, which is the 取消 entry in the overwrite prompt of UIF_Record.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIF_MenuBox : MonoBehaviour
{
    /// <summary>
    /// Indexed like the menu labels. Show builds no rows when there are more labels than actions.
    /// </summary>
    Action[] _pFuns;
    RectTransform _frameRT;
    int _sel;
    int _menuCount;

    private bool _keySel;   // 按键开关

    public void Show(string[] menu, Action[] fun, bool keySel)
    {
        ResMgr.escStack.Push(this.gameObject);
        _menuCount = menu.Length;
        _keySel = keySel;
        _pFuns = fun;
        
        if (menu.Length > fun.Length) return;

        Transform root = this.transform;
        _frameRT = root.Find("Frame").GetComponent<RectTransform>();
        // With 3 entries the frame is 50 + 150 = 200 high, and the rows sit at y = -50, -100 and
        // -150.
        _frameRT.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50 + 50 * menu.Length);
        for (int i = 0; i < menu.Length; i++)
        {
            // Rows are found by the name "Menu i". A missing row is cloned from the first child,
            // so a template with one row can grow to any count.
            Transform tr = _frameRT.Find(string.Format("Menu {0}", i));
            if (!tr)
            {
                tr = GameObject.Instantiate(_frameRT.GetChild(0));
                tr.SetParent(_frameRT);
            }

            tr.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -50 - i * 50);
            tr.Find("Text").GetComponent<Text>().text = menu[i];
        }

        PageGroup pg = _frameRT.gameObject.AddComponent<PageGroup>();
        pg.InitByChild();/* 子节点个数会因克隆而变化, 放在每次开窗时 */
        _sel = 0;
    }

    void OnPageSelected(PageButton p)
    {
        OnClick(p.GetIndex());
    }

    void OnClick(int idx)
    {
        // The box is popped before the action runs. An action that opens another box pushes it
        // above, and that box survives this one's close.
        ResMgr.escStack.Pop();
        Action fun = _pFuns[idx];
        if (fun != null) fun();
        Destroy(this.gameObject);
    }

    void Update()
    {
        // Each frame the old row's button is made interactable again, up/down moves the selection,
        // and the new row's button is disabled as a highlight. This assumes child index equals
        // menu index.
        if (_keySel)
        {
            // 手柄控制
            _frameRT.GetChild(_sel).GetComponent<Button>().interactable = true;
            if (Input.GetKeyDown(JoyKey.up))
            {
                // Clamping stops at both ends with no wrap, so pressing up at row 0 stays on row
                // 0.
                _sel = Mathf.Clamp(_sel - 1, 0, _menuCount - 1);
            }
            if (Input.GetKeyDown(JoyKey.down))
            {
                _sel = Mathf.Clamp(_sel + 1, 0, _menuCount - 1);
            }
            _frameRT.GetChild(_sel).GetComponent<Button>().interactable = false;
            if (Input.GetKeyDown(KeyCode.K))
            {
                OnClick(_sel);
            }
        }
    }

    void OnEscKey()
    {
        // Esc acts as choosing the final entry.
        OnClick(_menuCount - 1);
    }
}
