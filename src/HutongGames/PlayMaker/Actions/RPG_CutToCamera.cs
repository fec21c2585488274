/*
 * Switches the active camera. It strips any SP_LookAt from the current camera, deactivates that
 * camera, activates the new one, and records it in ResMgr.curCam. It can also hand the
 * "MainCamera" tag over to it.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("0RPG_New")]
	[Tooltip("切换摄像机.")]
	public class RPG_CutToCamera : FsmStateAction
	{
		[Tooltip("切换到的目标摄像机.")]
		[CheckForComponent(typeof(Camera))]
		[RequiredField]
		public FsmGameObject cameraObj;

		public FsmBool setMain = false;
		
		public override void OnEnter()
		{
			// With no camera to cut to, the current one stays on.
			if (cameraObj.Value == null)
			{
				Finish ();
				return;
			}
			// ResMgr.curCam is the only camera this action turns off; other active cameras are
			// left alone.
			if (ResMgr.curCam != null)
			{
				ActionSP.SP_LookAt ls = ResMgr.curCam.GetComponent<ActionSP.SP_LookAt>();
				if (ls)
				{
					Object.Destroy(ls);
				}
				ResMgr.curCam.gameObject.SetActive(false);
			}
			
			if (cameraObj != null)
			{
				cameraObj.Value.SetActive(true);
			}
			ResMgr.curCam = cameraObj.Value.GetComponent<Camera>();
			
			if (setMain.Value)
			{
				if (Camera.main)
				{
					// The previous main camera is untagged first, so only the new camera carries
					// the "MainCamera" tag.
					Camera.main.gameObject.tag = "Untagged";
				}
				ResMgr.curCam.tag = "MainCamera";
			}

			Finish ();
		}
	}
}
