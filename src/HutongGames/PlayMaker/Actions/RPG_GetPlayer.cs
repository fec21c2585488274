/*
 * Looks for a player near the owner through Team.GetCloserPlayer within detectDis. If one is
 * found, it stores the player and sends getEvent; the action finishes in either case.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("获取玩家.")]
    [ActionCategory("2RPG_AI")]
    public class RPG_GetPlayer : FsmStateAction
	{
        [RequiredField]
        [Tooltip("检查发起对象")]
        public FsmOwnerDefault gameObject;
        [Tooltip("检测距离")]
        public FsmFloat detectDis;
        [Tooltip("检测成功激活事件")]
        public FsmEvent getEvent;
        [UIHint(UIHint.Variable)]
        [Tooltip("获取到的目标对象")]
        public FsmGameObject storeObject;

        Transform myTr, targetTr;

        public override void OnEnter()
        {
		    myTr = Fsm.GetOwnerDefaultTarget(gameObject).transform;
            Player player = Singleton<Team>.Get.GetCloserPlayer(myTr.position, detectDis.Value, 1.7f);
            // When no player is returned, storeObject keeps its previous value and getEvent is not
            // sent.
            if (player)
            {
                storeObject.Value = player.gameObject;
				Fsm.Event(getEvent);
            }
            Finish();
        }
    }
}
