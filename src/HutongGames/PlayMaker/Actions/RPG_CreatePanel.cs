/*
 * Creates a UI panel from a prefab under ResMgr.UIRoot and sends it a "LinkObject" message
 * carrying the owner target. It then sets the panel's active state and stores it.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("0RPG_New")]
	[Tooltip("创建面板.")]
	[ActionTarget(typeof(GameObject), "gameObject", true)]
	public class RPG_CreatePanel : FsmStateAction
	{
		[RequiredField]
		[Tooltip("关联的对象")]
		public FsmOwnerDefault linkObject;
		
		[RequiredField]
		[Tooltip("GameObject to create. Usually a Prefab.")]
		public FsmGameObject prefab;

		[Tooltip("Optionally store the created object.")]
		[UIHint(UIHint.Variable)]
		public FsmGameObject storeObject;

		[Tooltip("是否激活")]
		public bool initActive = true;
		
		public override void OnEnter()
		{
			GameObject link = Fsm.GetOwnerDefaultTarget(linkObject);
			GameObject go = ResMgr.CreateObject(ResMgr.UIRoot,prefab.Value);
			// DontRequireReceiver lets panels without a LinkObject handler be created without an
			// error.
			go.SendMessage("LinkObject",link,SendMessageOptions.DontRequireReceiver);
			// The link message is sent before the active state is applied.
			go.SetActive(initActive);
			storeObject.Value = go;
			Finish ();
		}
	}
}
