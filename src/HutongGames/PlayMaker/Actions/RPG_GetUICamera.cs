/*
 * Stores the GameObject of ResMgr.UICam in a variable and finishes at once.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("获取UI摄像机.")]
	[ActionCategory("0RPG_New")]
	public class RPG_GetUICamera : FsmStateAction
	{	
        [UIHint(UIHint.Variable), RequiredField]
        public FsmGameObject storeGameObject;

        public override void OnEnter()
        {
            storeGameObject.Value = ResMgr.UICam.gameObject;
            Finish();
		}
	}
}
