/*
 * Adds one event ID to ResMgr.gevent, or to ResMgr.mevent when setToMemory is on, then finishes.
 */
namespace HutongGames.PlayMaker.Actions
{
    using UnityEngine;

    [ActionCategoryAttribute("0RPG_New"), TooltipAttribute("设置全局事件.")]
    public class RPG_EventSet : FsmStateAction
    {
        [TooltipAttribute("功能事件ID")]
        public InteEvent funEventID;
        [TooltipAttribute("事件ID")]
        public FsmInt eventID;
        [TooltipAttribute("将事件设置到内存")]
        public FsmBool setToMemory = false;
        [TooltipAttribute("从自身获取事件配置脚本")]
        public FsmBool selfSPEvent = false;

        public override void OnEnter()
        {
            var hs = setToMemory.Value ? ResMgr.mevent : ResMgr.gevent;
            // Only one source is used, in this priority order: funEventID if it is not NONE, then
            // eventID if it is nonzero, then the owner's own SP_Event via ModifyEvent when
            // selfSPEvent is on. An eventID of 0 counts as unset. The ModifyEvent path does not
            // use the hs chosen above, and if nothing applies an error is logged.
            if (funEventID != InteEvent.NONE)
            {
                hs.Add(((int)funEventID));
            }else if(eventID.Value != 0)
            {
                hs.Add(eventID.Value);
            }else if (selfSPEvent.Value)
            {
                SP_Event spev = Owner.GetComponent<SP_Event>();
                if(spev)
                {
                    spev.ModifyEvent();
                }                
            }else
            {
                Debug.LogError("没有有效的事件配置");
            }

            Finish();
        }

    }
}
