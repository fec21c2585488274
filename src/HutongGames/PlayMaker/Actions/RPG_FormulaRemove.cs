/*
 * Takes a formula's ingredients out of the team bag: each entry of fm.主药, fm.辅药 and fm.药引 removes
 * its num of its item ID, and the action finishes in the same frame.
 */
using UnityEngine;
using System.Collections.Generic;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("配方清除原料.")]
	[ActionCategory("0RPG_New")]
	public class RPG_FormulaRemove : FsmStateAction
	{
        [Tooltip("配方")]
        [RequiredField]
        public FsmObject formula = new FsmObject { UseVariable = true};

        public override void OnEnter()
        {
            ItemSpeData fm = formula.Value as ItemSpeData;

            List<ItemSpeData.matNode> ls = new List<ItemSpeData.matNode>();
            ls.AddRange(fm.主药);
            ls.AddRange(fm.辅药);
            ls.AddRange(fm.药引);
            // An item listed in more than one group is removed once per entry, so its amounts add
            // up.
            foreach(var mat in ls)
            {
                Singleton<Team>.Get.bag.Remove(mat.item.ID, mat.num);
            }

            Finish();   
        }
    }
}
