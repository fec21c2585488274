/*
 * Casts the formula variable to ItemSpeData, passes the score to its OnAdept, then finishes. Both
 * fields default to FSM variables.
 */
namespace HutongGames.PlayMaker.Actions
{
    using UnityEngine;

    [ActionCategoryAttribute("0RPG_New"), TooltipAttribute("配方精通.")]
    public class RPG_FormulaAdept : FsmStateAction
    {
        [RequiredField, TooltipAttribute("配方")]
        public FsmObject formula = new FsmObject() { UseVariable = true };
        [RequiredField, TooltipAttribute("炼化过程评分")]
        public FsmFloat score = new FsmFloat() { UseVariable = true };

        public override void OnEnter()
        {
            ItemSpeData sp = (ItemSpeData)formula.Value;
            sp.OnAdept(score.Value);
            Finish();
        }
    }
}
