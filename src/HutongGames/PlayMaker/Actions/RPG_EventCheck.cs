/*
 * Tests whether event IDs are present in ResMgr's gevent or mevent collections. It writes the
 * answer to storeResult, sends trueEvent or falseEvent, and then finishes.
 */
namespace HutongGames.PlayMaker.Actions
{
    using UnityEngine;

    [ActionCategoryAttribute("0RPG_New"), TooltipAttribute("检测全局事件.")]
    public class RPG_EventCheck : FsmStateAction
    {
        [TooltipAttribute("功能事件ID")]
        public InteEvent funEventID;
        [TooltipAttribute("附加的事件ID")]         
        public FsmInt[] andEvents = new FsmInt[1];
        [UIHint(UIHint.Variable)]
        public FsmBool storeResult;
        public FsmEvent trueEvent;
        public FsmEvent falseEvent;

        public override void OnEnter()
        {
            if (AndEventCheck())
            {

                storeResult.Value = true;
                Fsm.Event(trueEvent);
            }
            else
            {
                storeResult.Value = false;
                Fsm.Event(falseEvent);
            }

            Finish();
        }


        /// <summary>
        /// If funEventID is set, only that ID is tested and andEvents is ignored. Otherwise every
        /// entry of andEvents must be present, and an empty array counts as true. For example,
        /// andEvents {3,7} with 3 in gevent and 7 in mevent gives true.
        /// </summary>
        bool AndEventCheck()
        {
            if(funEventID != InteEvent.NONE)
            {
                if(ResMgr.gevent.Contains((int)funEventID) || ResMgr.mevent.Contains((int)funEventID))
                {
                    return true;
                }
            }
            else
            {
                foreach (var e in andEvents)
                {
                    // An ID counts as present if it is in either collection. One missing ID fails
                    // the whole check.
                    if (!ResMgr.gevent.Contains((e.Value)) && !ResMgr.mevent.Contains(e.Value))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

    }
}
