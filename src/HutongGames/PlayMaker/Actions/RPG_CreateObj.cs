/*
 * Instantiates a prefab and parents it to a given object, to the owner, or to a bind point found
 * under that parent. It then places the object at a spawn point plus an offset, or at a local
 * offset. It can reset local rotation and scale, schedule destruction, and detach the object while
 * keeping its world placement. The created object is stored before any of this runs.
 */
using System;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("1RPG_Action")]
	[Tooltip("创建一个游戏对象, 通常使用预制.")]
	[ActionTarget(typeof(GameObject), "gameObject", true)]
	public class RPG_CreateObj : FsmStateAction
	{
		[Tooltip("GameObject to create. Usually a Prefab.")]
		[RequiredField]
		public FsmGameObject gameObject;
		
		[UIHint(UIHint.Variable)]
		[Tooltip("Optionally store the created object.")]
		public FsmGameObject storeObject;
		
		[Tooltip("The new parent for the Game Object.")]
		public FsmGameObject parent;

		[Tooltip("使用创建者作为父对象")]
		public bool mySelfParent;

		public FsmGameObject spawnPoint = new FsmGameObject{UseVariable=true};

		public BindPoint bindPoint;

		public FsmVector3 position = new FsmVector3{UseVariable = true};

		/// <summary>
		/// A negative value, the default -1, keeps the object; zero or more destroys it after that
		/// many seconds.
		/// </summary>
		public FsmFloat delayDestroy = -1f;

		[Tooltip("Set the local position to 0,0,0 after parenting.")]
		public FsmBool resetLocalPosition = true;
		
		[Tooltip("Set the local rotation to 0,0,0 after parenting.")]
		public FsmBool resetLocalRotation = true;
		
		[Tooltip("Set the local scale to 1,1,1 after parenting.")]
		public FsmBool resetLocalScale = false;

		public FsmBool detachAtEnd = false;

		public override void OnEnter()
		{
			var go = (GameObject)UnityEngine.Object.Instantiate(gameObject.Value);
			storeObject.Value = go;
			
			var t = go.transform;
			// Parent resolution runs in order: the explicit parent, then the owner when
			// mySelfParent is set, then a bind point under whichever parent was chosen.
			t.parent = (parent.Value == null ? null : parent.Value.transform);
			if (mySelfParent)
			{
				t.parent = Owner.transform;
			}
			if (null != spawnPoint.Value)
			{
				// Here position is a world-space offset from the spawn point, so (0,1,0) places
				// the object one unit above it.
				t.position = spawnPoint.Value.transform.position + position.Value;
			}else if (bindPoint != BindPoint.BP_Non)
			{
				// The bind point is looked up only when there is no spawn point.
				Transform bp = BaseFun.GetBP(t.parent, bindPoint);
				if (bp)
				{
					t.parent = bp;
				}
			}
			// A spawn point's placement is kept; otherwise the position is the local offset.
			if (resetLocalPosition.Value && null == spawnPoint.Value)
			{
				// When the position variable is unset, the object sits exactly at the parent's or
				// bind point's origin.
				t.localPosition = position.IsNone ? Vector3.zero : position.Value;
			}
			if (resetLocalRotation.Value)
			{
				t.localRotation = Quaternion.identity;
			}
			if (resetLocalScale.Value)
			{
				t.localScale = Vector3.one;
			}
			if (delayDestroy.Value >= 0)
			{
				UnityEngine.Object.Destroy (go,delayDestroy.Value);
			}
			if (detachAtEnd.Value)
			{
				// SP_BindPos is added before the parent is cleared.
				if (bindPoint == BindPoint.BP_Pos)
				{
					t.gameObject.AddComponent<ActionSP.SP_BindPos>();
				}
				// SetParent(null) keeps the world transform, so the object stays where it was put
				// and no longer follows the parent.
				t.SetParent(null);
			}
			Finish();
		}
	}
}
