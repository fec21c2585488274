/*
 * Shows the QTE panel and waits. The panel's click callback hides it, sends finishEvent and
 * finishes the action, so the state stays until the click.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("0RPG_New")]
    [Tooltip("QTE面板")]
    public class RPG_QTE : FsmStateAction
    {
        public FsmEvent    finishEvent;

        UIF_QTE            _panel;

        public override void OnEnter()
        {
            ResMgr.UI_QTE.Show(true, OnClick);
        }

        void OnClick()
        {
            ResMgr.UI_QTE.Show(false, null);
            Fsm.Event(finishEvent);
            Finish();
        }       
    }
}
