/*
 * Sets the team's insafearea flag to true when the state is entered and finishes at once.
 */
namespace HutongGames.PlayMaker.Actions
{
    using UnityEngine;

    [ActionCategoryAttribute("0RPG_New"), TooltipAttribute("进入安全区。")]
    public class RPG_EnterSafeArea : FsmStateAction
    {
        public override void OnEnter()
        {
            //进入安全区
            Singleton<Team>.Get.insafearea = true;

            Finish();
        }


    }
}
