/*
 * Puts the formula's failProduct item, in its configured count, into the team's bag with the
 * reason 炼化失败, then finishes.
 */
namespace HutongGames.PlayMaker.Actions
{
    using UnityEngine;

    [ActionCategoryAttribute("0RPG_New"), TooltipAttribute("炼化失败.")]
    public class RPG_FormulaFail : FsmStateAction
    {
        [RequiredField, TooltipAttribute("配方")]
        public FsmObject formula = new FsmObject() { UseVariable = true };


        public override void OnEnter()
        {
            ItemSpeData sp = (ItemSpeData)formula.Value;
            Singleton<Team>.Get.bag.Insert(sp.failProduct.item.ID, sp.failProduct.num, Bag.Resean.炼化失败);
            Finish();
        }

    }
}
