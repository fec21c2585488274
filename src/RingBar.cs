/*
 * Shows a cur/max ratio as an Image fill, hiding the object when max is not positive; Get adds and
 * initializes the component once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RingBar:UIBehaviour
{
	Image _slider;
	
	public void SetData(int cur,int max)
	{
		Show(max>0);
		// Clamp keeps the divisor at least 1, so max 0 avoids division by zero; cur 3 with max 4
		// fills 0.75.
		_slider.fillAmount=(float)cur/Mathf.Clamp(max,1,max);
	}
	public void Init(Transform tr)
	{
		_slider=tr.Find("Slider").GetComponent<Image>();
	}
	public void Show(bool bShow)
	{
		gameObject.SetActive(bShow);
	}
	public static RingBar Get(Transform tr)
	{
		RingBar ins=tr.GetComponent<RingBar>();
		if(!ins)
		{
			ins=tr.gameObject.AddComponent<RingBar>();
			ins.Init(tr);
		}
		return ins;
	}
}
