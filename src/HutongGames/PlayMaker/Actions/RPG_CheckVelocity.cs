/*
 * Watches the owner's CharacterController each frame and sends trueEvent while its velocity
 * matches the chosen type: rising, falling, or nearly at rest. The controller is cached once in
 * OnEnter, and OnUpdate never calls Finish, so the event keeps firing every frame the condition
 * holds.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("2RPG_AI")]
	[Tooltip("检测速度.")]
	public class RPG_CheckVelocity : FsmStateAction
	{
		[RequiredField]
		[Tooltip("追击者")]
		[CheckForComponent(typeof(CharacterController))]
		public FsmOwnerDefault gameObject;

		public enum Type
		{
			rest,
			rise,
			fall
		}

		[Tooltip("检测类型")]
		public Type checkType;
		[Tooltip("静止参考")]
		public FsmFloat restRef;
		[Tooltip("成功事件")]
		public FsmEvent trueEvent;

		CharacterController _cc;
		
		public override void OnEnter()
		{
			_cc = Fsm.GetOwnerDefaultTarget(gameObject).GetComponent<CharacterController>();
		}
		
		public override void OnUpdate()
		{
			// While time is paused with a timeScale of 0, no check runs.
			if(_cc && Time.timeScale>0)
			{
				bool isOk = checkType == Type.rise && _cc.velocity.y > 0;
				isOk = isOk || (checkType == Type.fall && _cc.velocity.y < 0);
				// At rest means slower than restRef, so a restRef of 0.1 counts a speed of 0.05
				// but not 0.2.
				isOk = isOk || (checkType == Type.rest && _cc.velocity.magnitude < restRef.Value);
				if (isOk)
				{
					Fsm.Event(trueEvent);
				}
			}
		}
	}
}
