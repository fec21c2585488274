/*
 * Checks that the team's bag holds at least the required count of every ingredient in the formula.
 * If so it sends trueEvent. If not, it puts the first short item in failObject and sends
 * falseEvent.
 */
namespace HutongGames.PlayMaker.Actions
{
    using UnityEngine;
    using System.Collections.Generic;

    [ActionCategoryAttribute("0RPG_New"), TooltipAttribute("配方检测.")]
    public class RPG_FormulaCheck : FsmStateAction
    {
        [RequiredField, TooltipAttribute("配方")]
        public FsmObject formula = new FsmObject() { UseVariable = true };

        public FsmEvent trueEvent;
        public FsmEvent falseEvent;
        [TooltipAttribute("检测失败的对象."), UIHint(UIHint.Variable)]
        public FsmObject failObject;


        public override void OnEnter()
        {
            ItemSpeData sp = (ItemSpeData)formula.Value;
            // The lists are joined in order 主药, 辅药, 药引, 燃料, so a shortage in an earlier list is
            // the one reported.
            List<ItemSpeData.matNode> all = new List<ItemSpeData.matNode>();
            all.AddRange(sp.主药);
            all.AddRange(sp.辅药);
            all.AddRange(sp.药引);
            all.AddRange(sp.燃料);
            foreach(var n in all)
            {
                if(Singleton<Team>.Get.bag.ItemCount(n.item.ID) < n.num)
                {
                    failObject.Value = n.item;
                    // This path returns without calling Finish, so leaving the state depends on
                    // the transition that falseEvent triggers.
                    Fsm.Event(falseEvent);
                    return;
                }
            }

            Fsm.Event(trueEvent);

            Finish();
        }

    }
}
