/*
 * Compares the game's current difficulty, ResMgr.difficulty, with checkValue by enum order and
 * sends exactly one of three events before finishing.
 */
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("0RPG_New")]
	[Tooltip("检测难度等级.")]
	public class RPG_DCLevel : FsmStateAction
	{
		[Tooltip("匹配的值")]
		public DC checkValue;

		[Tooltip("Event sent if Int 1 equals Int 2")]
		public FsmEvent equal;
		
		[Tooltip("Event sent if Int 1 is less than Int 2")]
		public FsmEvent lessThan;

		[Tooltip("Event sent if Int 1 is greater than Int 2")]
		public FsmEvent greaterThan;

		public override void OnEnter()
		{
			if (ResMgr.difficulty == checkValue)
			{
				Fsm.Event(equal);
			}
			else if (ResMgr.difficulty < checkValue)
			{
				Fsm.Event(lessThan);
			}
			else
			{
				Fsm.Event(greaterThan);
			}
			Finish();
		}
	}
}
