/*
 * Displays the combo count. Each Combo call shows the counter, replays its shake animation from
 * the start and restarts a 1.2 second timer. When the timer runs out, the counter fades out and
 * the team's combo is reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIF_Combo : MonoBehaviour
{
	private Text _numText;
	private Animator _ani;
	private UIF_Fade _fade;

	private void Awake()
	{
		Transform tr = this.transform;

		this._numText = tr.Find("Num").GetComponent<Text>();
		this._ani = this._numText.gameObject.GetComponent<Animator>();
		this._fade = this.gameObject.AddComponent<UIF_Fade>();

		// Starts hidden until the first Combo call.
		this.gameObject.SetActive(false);
	}

	public void Combo(int num)
	{
		// Cancelling the pending fade-out keeps the counter up while calls keep coming within 1.2
		// seconds.
		this.StopAllCoroutines();

		if (!this.gameObject.activeInHierarchy)
		{
			this.gameObject.SetActive(true);
			this._fade.FadeIn(Const.WhiteHya, 0.12f);
		}

		this._numText.text = string.Format("{0}", num);
		this._ani.Play("ShakeNum", -1, 0);

		this.StartCoroutine(this.FadeOut());
	}

	private IEnumerator FadeOut()
	{
		yield return new WaitForSeconds(1.2f);
		this._fade.FadeOut(Color.white, 0.5f, () => 
		{
			Singleton<Team>.Get.m_Combo.Reset();
		});
	}
}
