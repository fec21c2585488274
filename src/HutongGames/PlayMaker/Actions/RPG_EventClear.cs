/*
 * Removes event IDs from both ResMgr collections, gevent and mevent, then finishes.
 */
namespace HutongGames.PlayMaker.Actions
{
    using UnityEngine;

    [ActionCategoryAttribute("0RPG_New"), TooltipAttribute("清除全局事件.")]
    public class RPG_EventClear: FsmStateAction
    {
        [TooltipAttribute("功能事件ID")]
        public InteEvent funEventID;
        [TooltipAttribute("事件ID")]
        public FsmInt eventID;

        public override void OnEnter()
        {
            // funEventID is removed only when it is not NONE. eventID is removed in every case, so
            // with both fields filled, two IDs are cleared.
            if (funEventID != InteEvent.NONE)
            {
                ResMgr.gevent.Remove((int)funEventID);
                ResMgr.mevent.Remove((int)funEventID);
            }

            ResMgr.gevent.Remove(eventID.Value);
            ResMgr.mevent.Remove(eventID.Value);

            Finish();
        }

    }
}
