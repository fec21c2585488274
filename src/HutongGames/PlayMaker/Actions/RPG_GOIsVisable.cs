/*
 * Checks whether the owner object is active in the hierarchy, writes the answer to storeResult,
 * and sends trueEvent or falseEvent. With everyFrame set, the check repeats in OnUpdate; otherwise
 * the action finishes after the first check.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("判定GO是否激活.")]
	[ActionCategory("0RPG_New")]
	public class RPG_GOIsVisable : FsmStateAction
	{
		[RequiredField]
        [Tooltip("控制的对象")]
        public FsmOwnerDefault gameObject;
        [Tooltip("完成事件")]
        public FsmEvent trueEvent;
        [Tooltip("完成事件")]
        public FsmEvent falseEvent;
        [Tooltip("Store the result in a bool variable.")]
        [UIHint(UIHint.Variable)]
        public FsmBool storeResult;

        public bool everyFrame;

        public override void OnEnter()
        {
            DoIsVisible();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoIsVisible();
        }

        void DoIsVisible()
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            // With no target object, neither the variable nor any event is touched.
            if(go)
            {
				// activeInHierarchy is false when any parent is inactive, even if the object
				// itself is active.
				bool isvisible = go.activeInHierarchy;
                storeResult.Value = isvisible;
				Fsm.Event(isvisible ? trueEvent : falseEvent);
			}
        }
	}
}
