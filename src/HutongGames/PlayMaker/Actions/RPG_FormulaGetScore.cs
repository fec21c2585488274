/*
 * Looks up the recorded score for the formula's ID through the team's tupu, writes it into the
 * score variable, then finishes.
 */
namespace HutongGames.PlayMaker.Actions
{
    using UnityEngine;

    [ActionCategoryAttribute("0RPG_New"), TooltipAttribute("获取配方的炼化评分.")]
    public class RPG_FormulaGetScore : FsmStateAction
    {
        [RequiredField, TooltipAttribute("配方")]
        public FsmObject formula = new FsmObject() { UseVariable = true };
        [RequiredField, TooltipAttribute("记录中的炼化评分")]
        public FsmFloat score = new FsmFloat() { UseVariable = true };

        public override void OnEnter()
        {
            ItemSpeData sp = (ItemSpeData)formula.Value;
            score.Value = Singleton<Team>.Get.tupu.QueryScore(sp.ID);          
           Finish();
        }
    }
}
