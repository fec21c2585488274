/*
 * Death screen: fades in over two seconds; after two seconds of real time, a left mouse press or
 * any key loads the Login scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIF_Die : MonoBehaviour
{
	private void Start()
	{
		this.gameObject.AddComponent<UIF_Fade>().FadeIn(Const.WhiteHya, 2f);
		this.StartCoroutine(this.WaitInput());
	}

	private IEnumerator WaitInput()
	{
		yield return new WaitForSecondsRealtime(2f);
		while(true)
		{
			// Input.anyKey is true while any key or mouse button is held.
			if(Input.GetMouseButtonDown(0) || Input.anyKey)
			{
				SceneManager.LoadScene("Login");
				Destroy(this.gameObject);
			}
			yield return null;
		}
	}
}
