/*
 * Revives the team at this FSM owner's position, optionally with the revive effect, and finishes
 * at once.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("0RPG_New")]
    [Tooltip("复活点.")]
    public class RPG_Relive : FsmStateAction
    {
        [Tooltip("是否显示复活特效")]
        public FsmBool showEffect;
        
        public override void OnEnter()
        {
            Team.Get.Relive(Owner.transform.position, showEffect.Value);
            Finish();
	    }
    }
}
