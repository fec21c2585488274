/*
 * Pays out a finished formula. The main product fm.succProduct goes into the team bag in a count
 * set by score. On a high score and a random roll, the byproduct fm.succByproduct is added as
 * well. A centre tip then lists what was gained before the action finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("炼化成功.")]
	[ActionCategory("0RPG_New")]
	public class RPG_FormulaSuccess : FsmStateAction
	{
        [Tooltip("配方")]
        [RequiredField]
        public FsmObject formula = new FsmObject { UseVariable = true };
        [RequiredField]
        [Tooltip("炼化过程评分")]
        public FsmFloat score = new FsmFloat { UseVariable = true };

        public override void OnEnter()
        {
            ItemSpeData fm = formula.Value as ItemSpeData;

            //成品
            ItemSpeData.pdNode succ = fm.succProduct;
            // A score of 90 or more gives the full succ.num; below that, Unity's integer
            // Random.Range excludes its upper bound, so with succ.num 5 the count is 1 to 4.
            int cnt = score.Value >= 90 ? succ.num : Random.Range(1, succ.num);
            Singleton<Team>.Get.bag.Insert(succ.item.ID, cnt, Bag.Resean.返包);

            //副产
            ItemSpeData.pdNode succByproduct = fm.succByproduct;
            int num = 0;
            // The byproduct needs a score of at least 95, an item set on the node, and a roll of 0
            // to 999 below fm.byProductRate, so a rate of 250 passes about one time in four.
            if (score.Value >= 95 && succByproduct.item && Random.Range(0, 1000) < fm.byProductRate)
            {
                // The byproduct count is drawn against succ.num, the main product's amount, not
                // against the byproduct node's own num.
                num = Random.Range(1, succ.num);
                Singleton<Team>.Get.bag.Insert(succByproduct.item.ID, num, Bag.Resean.返包);
            }

            string tip = succ.item.GetCenterTip(cnt);
            // num stays 0 when no byproduct was given, which keeps its tip out of the message.
            tip += num > 0 ? succByproduct.item.GetCenterTip(num) : string.Empty;
            ResMgr.ShowCenterTip("<color=lime>炼制成功</color>，获得" + tip, 2f, true, false, TextAnchor.MiddleCenter);

            Finish();
        }
    }
}
