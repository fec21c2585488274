/*
 * A text bubble that follows a scene object through its base class. The timed Show destroys it
 * after the given duration in scaled time, and the item Show fills in the item's name and icon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/****************************************************
 *					武林外传气泡
 */
public class UIF_Bubble : UIBase_Scene
{
	private bool _bAlwaysTop = false;
	private Transform _tr;
	public void Show(string info, float duration, bool bAlwaysTop)
	{
		this._tr = transform;
		this._bAlwaysTop = bAlwaysTop;
		// Stopping the running countdown makes a repeated Show restart the duration.
		this.StopAllCoroutines();
		Text[] txts = this.GetComponentsInChildren<Text>();
		foreach (var txt in txts)
		{
			txt.text = info;
		}
		this.StartCoroutine(Wait(duration));
	}

	//添加物品信息。。。。
	public void Show(ItemData item)
	{
		// This overload starts no countdown, so it never destroys the bubble.
		this._tr = transform;
		Text txts = this.GetComponentInChildren<Text>();
		txts.text = item.Name;

		Image icon = transform.Find("Icon").GetComponent<Image>();
		icon.gameObject.SetActive(true);
		icon.sprite = item.Icon;
	}

	IEnumerator Wait(float dur)
	{
		float t = 0f;
		while (t < dur)
		{
			// It is moved to last sibling every frame, so siblings added later don't draw over it.
			if (_bAlwaysTop)
				this._tr.SetAsLastSibling();
			yield return null;
			t += Time.deltaTime;
		}
		Destroy(this.gameObject);
	}
}
