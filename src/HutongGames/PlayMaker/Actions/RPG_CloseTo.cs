/*
 * Moves the owner toward a target every frame at closeSpeed and turns it to face the target on its
 * own horizontal plane. The action never finishes on its own. A Monster moves through its
 * CharacterController; any other object is translated directly in world space.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("2RPG_AI")]
	[Tooltip("靠近目标.")]
	public class RPG_CloseTo : FsmStateAction
	{
		[RequiredField]
		[Tooltip("执行者")]
		public FsmOwnerDefault gameObject;

		[RequiredField]
		[Tooltip("目标")]
		public FsmGameObject targetObject;

		[Tooltip("移动速度")]
		public FsmFloat closeSpeed;

		[Tooltip("忽略高度")]
		public bool ignoreY;

		private Monster myActor;
		private Transform myTr;
		private Transform targetTr;
		
		public override void OnEnter()
		{
			myActor = Fsm.GetOwnerDefaultTarget(gameObject).GetComponent<Monster>();
			myTr = myActor ? myActor.myTr : Fsm.GetOwnerDefaultTarget(gameObject).transform;
			targetTr = targetObject.Value.transform;

			Vector3 v3 = targetTr.position;
			// The target's height is replaced with the owner's, so LookAt turns only around the
			// vertical axis.
			v3.y = myTr.position.y;
			myTr.LookAt(v3);
		}
		
		public override void OnUpdate()
		{
			Vector3 v3 = targetTr.position;
			v3.y = myTr.position.y;
			myTr.LookAt(v3);

			v3 = targetTr.position - myTr.position;
			if (ignoreY)
			{
				// The vertical part is dropped before normalizing, so the full speed goes into
				// horizontal motion.
				v3.y = 0;
			}
			v3.Normalize();
			if (myActor)
			{
				// Speed 3 with a deltaTime of 0.02 moves 0.06 units this frame; a zero direction,
				// as when standing on the target, moves nothing.
				myActor.cc.Move(v3 * closeSpeed.Value * Time.deltaTime);
			}
			else
			{
				myTr.Translate(v3 * closeSpeed.Value * Time.deltaTime, Space.World);
			}
		}
	}
}
