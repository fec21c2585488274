/*
 * Keeps a UI object over a scene transform every frame, and destroys the UI once that transform is
 * inactive in the hierarchy.
 */
using UnityEngine;

/// <summary>
/// 跟随场景物体的界面
/// </summary>
public class UIBase_Scene : MonoBehaviour
{
	private Transform _bindTr;
	protected Transform _myTr;

	private void LateUpdate()
	{
		if (this._bindTr)
		{
			if (!this._bindTr.gameObject.activeInHierarchy)
			{
				Destroy(this.gameObject);
			}
			else
			{
				this.UpdatePos();
			}
		}
	}

	/// <summary>
	/// 绑定跟随的物体
	/// </summary>
	public void Bind(Transform tr)
	{
		// Bind must run before any position update, because it sets _myTr.
		this._myTr = this.transform;
		this._bindTr = tr;
		this.UpdatePos();
	}

	private void UpdatePos()
	{
		if (ResMgr.curCam && this._bindTr)
		{
			Vector3 pos = ResMgr.curCam.WorldToScreenPoint(this._bindTr.position);
			// The screen depth is divided by 5 before the point is unprojected through the scene
			// UI camera.
			pos.z /= 5f;
			pos = ResMgr.SceneUICam.ScreenToWorldPoint(pos);
			this._myTr.position = pos;
		}
	}
}
