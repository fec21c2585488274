/*
 * Optionally moves the current camera to the controlled player's position plus camOffset, then
 * hands control to the team through OnGetCtrl with duration, and finishes at once.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("显示摇杆、技能、角色状态面板，并获取对角色的人为控制。")]
	[ActionCategory("0RPG_New")]
	public class RPG_GetControl : FsmStateAction
	{
        [UIHint(UIHint.Variable)]
        public FsmVector3 camOffset;

        public FsmFloat duration = 0.6f;

        public override void OnEnter()
        {
            // The camera moves only when camOffset is bound to a variable; an unbound offset
            // leaves the camera where it is.
            if(camOffset.UsesVariable)
                ResMgr.curCam.transform.position = ResMgr.curCtrlPlayer.myTr.position + camOffset.Value;
			Singleton<Team>.Get.OnGetCtrl(duration.Value);
            Finish();
		}
	}
}
