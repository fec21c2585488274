/*
 * Passes a material item to the Join method of a UIF_YaoGuan panel, then finishes from a
 * coroutine.
 */
namespace HutongGames.PlayMaker.Actions
{
    using System.Collections;
    using UnityEngine;

    [ActionCategoryAttribute("0RPG_New"), TooltipAttribute("添加原料.")]
    public class RPG_FormulaJoin : FsmStateAction
    {
        [RequiredField, TooltipAttribute("药罐子")]
        [CheckForComponent(typeof(UIF_YaoGuan))]
        public FsmGameObject YaoGuanZiPanel = new FsmGameObject() { UseVariable = true };
        [RequiredField, TooltipAttribute("药材")]
        public FsmObject item = new FsmObject() { UseVariable = true };

        public override void OnEnter()
        {
            var panel = YaoGuanZiPanel.Value.GetComponent<UIF_YaoGuan>();
            // The as cast yields null when the object is not an ItemMaterialData, and that null is
            // what Join receives.
            panel.Join(item.Value as ItemMaterialData);
            StartCoroutine(Wait());
        }

        IEnumerator Wait()
        {
            // In Unity, yielding a plain number waits one frame, not two seconds, so Finish runs
            // on the next frame.
            yield return 2;
            Finish();
        }
    }
}
