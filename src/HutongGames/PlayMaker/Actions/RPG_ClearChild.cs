/*
 * Destroys every child under the transform found at childPath below the owner, and leaves that
 * transform itself in place.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("1RPG_Action")]
	[Tooltip("清空指定子对象")]
	[ActionTarget(typeof(GameObject),"gameObject",true)]
	public class RPG_ClearChild :FsmStateAction
	{
		[RequiredField]
		[Tooltip("控制的对象")]
		public FsmOwnerDefault gameObject;
		[Tooltip("子对象")]
		public FsmString childPath;

		public override void OnEnter()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go)
			{
				// The path is resolved relative to the owner's transform, not the scene root.
				Transform tf = BaseFun.FindChild(go.transform,childPath.Value);
				BaseFun.DestroyAllChild(tf, true);
			}
			Finish();
		}
	}
}
