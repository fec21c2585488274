/*
 * Each frame, while a main camera exists, turns the object to face the camera's forward direction
 * with the camera's up, so it stays parallel to the view.
 */
using UnityEngine;

// 卡牌正面朝向
public class Billboard2 : MonoBehaviour 
{
	void Update () 
	{
		if (Camera.main)
			transform.LookAt(transform.position + Camera.main.transform.rotation * Vector3.forward,
				Camera.main.transform.rotation * Vector3.up);
	}

}
