/*
 * A two-choice dialog: OK runs onOk, while Cancel and FrmButton both run onCancle, and each then
 * destroys the box.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIF_ConfirmBox : MonoBehaviour
{
	public void Show(string ok, string cancel, System.Action onOk, System.Action onCancle = null)
	{
		Button okBtn = this.transform.Find("OK").GetComponent<Button>();
		okBtn.GetComponentInChildren<Text>().text = ok;
		// Listeners are added, not replaced, so calling Show again on the same box adds a second
		// set.
		okBtn.onClick.AddListener(() =>
		{
			if (onOk != null) onOk();
			GameObject.Destroy(this.gameObject);
		});

		Button cancleBtn = this.transform.Find("Cancel").GetComponent<Button>();
		cancleBtn.GetComponentInChildren<Text>().text = cancel;
		cancleBtn.onClick.AddListener(() =>
		{
			if (onCancle != null) onCancle();
			GameObject.Destroy(this.gameObject);
		});

		Button cancleBtn2 = this.transform.Find("FrmButton").GetComponent<Button>();
		cancleBtn2.onClick.AddListener(() =>
		{
			if (onCancle != null) onCancle();
			GameObject.Destroy(this.gameObject);
		});
	}
}
