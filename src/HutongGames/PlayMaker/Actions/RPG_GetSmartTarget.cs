/*
 * Finds a target for the owner actor and stores it, sending getEvent whenever storeObject holds an
 * object after the search. OnEnter picks a search by actor type, GetPlayerTarget for a Player and
 * GetMonsterTarget for a Monster. It keeps that search in fun and runs it once. With everyFrame
 * true, the same search runs again in every OnUpdate. targetType chooses what each search reads:
 * attacking and smart for players, resume for monsters.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("获取目标.")]
	[ActionCategory("1RPG_Action")]
	public class RPG_GetSmartTarget : FsmStateAction
	{
        [Tooltip("源对象.")]
        [RequiredField]
        public FsmOwnerDefault gameObject;
        [Tooltip("目标类型.")]
        public TarType targetType;
        [Tooltip("检测半径.")]
        public float radius = 6;
        [Tooltip("每帧检测.")]
		public FsmBool everyFrame = true;
        [UIHint(UIHint.Variable)]
        [Tooltip("存储获取的目标对象.")]
        public FsmGameObject storeObject;
        [Tooltip("获取成功事件.")]
		public FsmEvent getEvent;

		Actor myActor;
        System.Action fun;

        public override void OnEnter()
        {
            myActor = Fsm.GetOwnerDefaultTarget(gameObject).GetComponent<Actor>();
            // Player is tested first; the chosen method is stored so OnUpdate repeats it without
            // checking the type again.
            if (myActor is Player)
            {
                fun = GetPlayerTarget;
                GetPlayerTarget();
            }
            else if(myActor is Monster)
            {
                fun = GetMonsterTarget;
                GetMonsterTarget();
            }
			if(!everyFrame.Value)
				Finish();
		}

        public override void OnUpdate()
        {
			fun();
		}

        void GetPlayerTarget()
        {
            Player player = myActor as Player;
            if (player)
            {
                if(targetType == TarType.attacking)
                {
                    // The manual target is read and then cleared, so it is delivered once; a later
                    // frame reads null unless something sets it again.
                    storeObject.Value = player.smartLock.manualAttakingTarget;
                    player.smartLock.manualAttakingTarget = null;
                }
                else if(targetType == TarType.smart)
                {
                    // The smart search uses the player's own smartFindDis; the radius field plays
                    // no part on this path.
                    storeObject.Value = player.smartLock.SmartTarget(player.data.smartFindDis);
				}

                // For any other targetType, storeObject keeps what it already held, and this check
                // reads that value.
                if (storeObject.Value)
                {
                    Fsm.Event(getEvent);
                }
            }
        }

        void GetMonsterTarget()
        {
            Monster monster = myActor as Monster;
            if (monster)
            {
                if (targetType == TarType.resume)
                {
                    // GetWeakest searches among objects tagged Monster within radius; when it
                    // returns nothing, the monster targets itself.
                    GameObject go = BaseFun.GetWeakest(myActor, TagDef.Monster, radius);
                    storeObject.Value = go != null ? go : myActor.gameObject;
                }

                if (storeObject.Value)
                {
                    Fsm.Event(getEvent);
                }
            }
        }
    }
}
