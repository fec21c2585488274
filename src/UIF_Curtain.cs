/*
 * Moves a full-screen Image's colour between two colours over time for scene transitions. TakeOn
 * fades from clear to black and leaves the curtain shown; TakeOff fades from black to clear and
 * then hides it. Starting any fade stops the running one, so that fade's onFinish never runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIF_Curtain : MonoBehaviour
{
	/// <summary>
	/// 当前的幕布颜色
	/// </summary>
	public Color curColor { get; set; }

	/// <summary>
	/// 置顶
	/// </summary>
	public void BringTop()
	{
		this.gameObject.SetActive(true);
		this.transform.SetAsLastSibling();
	}

	/// <summary>
	/// 置底
	/// </summary>
	public void PressBottom()
	{
		this.gameObject.SetActive(true);
		this.transform.SetAsFirstSibling();
	}

	/// <summary>
	/// 脱帷幕
	/// </summary>
	public void TakeOff(Action onFinish = null)
	{
		this.BringTop();
		this.FadeOut(0.6f, Color.black, Color.clear, onFinish);
	}

	/// <summary>
	/// 穿帷幕
	/// </summary>
	public void TakeOn(Action onFinish)
	{
		this.BringTop();
		this.FadeIn(0.6f, Color.clear, Color.black, onFinish);
	}

	public void FadeIn(float duration, Color from, Color to, Action onFinish)
	{
		this.gameObject.SetActive(true);
		this.StopAllCoroutines();
		this.StartCoroutine(this._FadeIn(duration, from, to, onFinish));
	}

	private IEnumerator _FadeIn(float dur, Color from, Color to, Action dofun)
	{
		// curColor holds the target colour from the start of the fade, not the colour reached so
		// far.
		this.curColor = to;
		Image bkImage = this.transform.GetComponent<Image>();
		float delta = 0f;
		while (delta < dur)
		{
			// delta/dur runs from 0 toward 1; with dur 0 the loop is skipped and the colour jumps
			// straight to the target.
			bkImage.color = Color.Lerp(from, to, delta / dur);
			delta += Time.deltaTime;
			yield return null;
		}
		bkImage.color = to;
		if (dofun != null)
		{
			dofun();
		}
	}

	public void FadeOut(float duration, Color from, Color to, Action onFinish)
	{
		this.StopAllCoroutines();
		this.StartCoroutine(this._FadeOut(duration, from, to, onFinish));
	}

	private IEnumerator _FadeOut(float dur, Color from, Color to, Action dofun)
	{
		this.curColor = to;
		Image bkImage = this.transform.GetComponent<Image>();
		float delta = 0f;
		while (delta < dur)
		{
			bkImage.color = Color.Lerp(from, to, delta / dur);
			delta += Time.deltaTime;
			yield return null;
		}
		bkImage.color = to;
		if (dofun != null)
		{
			dofun();
		}
		// The curtain is hidden only after onFinish has run.
		this.gameObject.SetActive(false);
	}
}
