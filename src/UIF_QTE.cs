/*
 * Shows or hides a quick-time button; while it is shown, pressing the button down calls finish.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIF_QTE : MonoBehaviour
{
    public void Show(bool bShow, System.Action finish)
    {
        gameObject.SetActive(bShow);
        Button btn = transform.Find("Button").GetComponent<Button>();
        if (bShow)
        {
            ExButton.Get(btn).onClickDown += (s) => { finish(); };
        }
        else
        {
            // Assigning null clears every handler that earlier Show(true) calls added.
            ExButton.Get(btn).onClickDown = null;
        }
    }
}
