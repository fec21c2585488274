/*
 * Copies m_Event from an SP_Event component on the chosen object into eventVar, then finishes.
 */
namespace HutongGames.PlayMaker.Actions
{
    using UnityEngine;

    [ActionCategoryAttribute("0RPG_New"), TooltipAttribute("获取SP_Event中配置的事件ID.")]
    public class RPG_EventGet : FsmStateAction
    {
        [RequiredField, TooltipAttribute("配置所在的GameObject")]
        public FsmOwnerDefault gameObject;
        [TooltipAttribute("事件ID存放变量"), UIHint(UIHint.Variable)]
        public FsmInt eventVar;

        public override void OnEnter()
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            // With no object, or no SP_Event on it, eventVar keeps its previous value, and the
            // action still finishes.
            if(go == null)
            {
                Finish();
                return;
            }
            SP_Event ev = go.GetComponent<SP_Event>();
            if(ev)
            {
                eventVar.Value = ev.m_Event;
            }
            Finish();
        }

    }
}
