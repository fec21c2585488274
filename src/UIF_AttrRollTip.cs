/*
 * Shows a short attribute-change tip, then removes it: after one second of real time it fades out
 * over one second and is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIF_AttrRollTip : MonoBehaviour
{
	private Text _increase;
	private Text _decrease;

	private void Awake()
	{
		this._increase = this.transform.Find("Increase").GetComponent<Text>();
		this._decrease = this.transform.Find("Decrease").GetComponent<Text>();
	}

	public void ShowText(string content, int num)
	{
		// The plus sign is added only for positive values; negative values keep their own minus.
		// Content HP with 5 gives HP<size=24>+5</size>, and with -3 it shows -3.
		string info = string.Format("{0}<size=24>{1}{2}</size>", content, num > 0 ? "+" : string.Empty, num);
		this._increase.text = info;
		// Zero counts as a decrease, so it uses the Decrease text.
		this._increase.gameObject.SetActive(num > 0);
		this._decrease.text = info;
		this._decrease.gameObject.SetActive(num <= 0);

		this.StartCoroutine(this.FadeOut());
	}

	public void ShowText(string content, float num)
	{
		// Two decimals are shown, so 1.5 appears as +1.50.
		string info = string.Format("{0}<size=24>{1}{2:0.00}</size>", content, num > 0f ? "+" : string.Empty, num);
		this._increase.text = info;
		this._increase.gameObject.SetActive(num > 0f);
		this._decrease.text = info;
		this._decrease.gameObject.SetActive(num <= 0f);

		this.StartCoroutine(this.FadeOut());
	}

	private IEnumerator FadeOut()
	{
		yield return new WaitForSecondsRealtime(1f);
		this.gameObject.AddComponent<UIF_Fade>().FadeOut(Color.white, 1f, () =>
			{
				Destroy(this.gameObject);
			});
	}
}
