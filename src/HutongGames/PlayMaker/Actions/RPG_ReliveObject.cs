/*
 * Revives each listed object that has an Actor component, passing showEffect to its OnRelive.
 * Entries without an Actor are skipped, and the action finishes in the same frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("0RPG_New")]
    [Tooltip("复活指定对象.")]
    public class RPG_ReliveObject : FsmStateAction
    {
        [Tooltip("复活的对象")]
        public FsmGameObject[] m_Target;

        [Tooltip("是否显示复活特效")]
        public FsmBool showEffect;

        public override void OnEnter()
        {
            foreach (var item in m_Target)
            {
                Actor actor = item.Value.GetComponent<Actor>();
                if (actor)
                {
                    actor.OnRelive(showEffect.Value);
                }
            }
            
            Finish();
	    }
    }
}
