/*
 * Fills a dialog's Info text and either wires its OK/Cancel buttons or hides both for a text-only
 * notice. OK runs the callback and then destroys the dialog, while Cancel only destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIF_MessageBox : MonoBehaviour
{
    public void ShowMessage(string info, MB_Style mbStyle, System.Action onClick)
    {
        transform.Find("Info").GetComponent<Text>().text = info;
        Button okBtn = transform.Find("OK").GetComponent<Button>();
        // onClick must be non-null. It runs before the dialog is destroyed.
        okBtn.onClick.AddListener(() =>
        {
            onClick();
            Destroy(gameObject);
        });
        Button cancelBtn = transform.Find("Cancel").GetComponent<Button>();
        cancelBtn.onClick.AddListener(() =>
        {
            Destroy(gameObject);
        });
        // Only MB_OKCancel activates the buttons and sets their labels. Other styles leave them as
        // the prefab has them, with listeners still attached.
        switch (mbStyle)
        {
            case MB_Style.MB_OKCancel:
                okBtn.gameObject.SetActive(true);
                okBtn.GetComponentInChildren<Text>().text = "确定";
                cancelBtn.gameObject.SetActive(true);
                cancelBtn.GetComponentInChildren<Text>().text = "取消";
                break;
        }
    }

    /// <summary>
    /// This variant shows only the Info text and hides both buttons.
    /// </summary>
    public void ShowMessage(string info, float delay)
    {
        transform.Find("Info").GetComponent<Text>().text = info;
        transform.Find("OK").gameObject.SetActive(false);
        transform.Find("Cancel").gameObject.SetActive(false);
    }
}
