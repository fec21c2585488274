/*
 * Reports whether the owner's Box has its event recorded in ResMgr.gevent, writing the answer to
 * storeResult and sending trueEvent or falseEvent. When there is no owner, no Box, or an m_EventID
 * of zero or less, neither the variable nor an event is touched and the action just finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("0RPG_New")]
	[Tooltip("检查宝箱.")]
	public class RPG_CheckBox : FsmStateAction
	{
		[RequiredField]
		[Tooltip("执行者.")]
		public FsmOwnerDefault gameObject;

		[UIHint(UIHint.Variable)]
		public FsmBool storeResult;

		public FsmEvent trueEvent;

		public FsmEvent falseEvent;

		public override void OnEnter()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go)
			{
				Box box = go.GetComponent<Box>();
				// An m_EventID of zero or below is treated as having no event to look up.
				if (box && box.m_EventID > 0)
				{
					if (ResMgr.gevent.Contains(box.m_EventID))
					{
						storeResult.Value = true;
						Fsm.Event(trueEvent);
					}
					else
					{
						storeResult.Value = false;
						Fsm.Event(falseEvent);
					}
				}
			}
			Finish ();
		}
	}
}
