/*
 * Opens the pot panel on the owner and tells its UIF_YaoGuan which ingredient group of the formula
 * to wait for, chosen by waitforMat. The action then finishes at once; any waiting happens inside
 * UIF_YaoGuan.WaitforMats.
 */
using UnityEngine;
using System.Collections.Generic;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("等待加入原料.")]
	[ActionCategory("0RPG_New")]
	public class RPG_FormulaWaitMat : FsmStateAction
	{
        [Tooltip("药罐子面板")]
        [RequiredField]
        public FsmOwnerDefault gameObject;
        [RequiredField]
        [Tooltip("配方")]
        public FsmObject formula = new FsmObject{UseVariable = true} ;

        public enum matType
        {
            主药,
            辅药,
            药引,
        };
        [Tooltip("药材原料")]
        [RequiredField]
        public matType waitforMat;

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (!go)
            {
                Debug.LogError("err: own obj is null.");
                return;
            }
            // The object is activated before its component is fetched and used.
            go.SetActive(true);

            UIF_YaoGuan yg = go.GetComponent<UIF_YaoGuan>();
            ItemSpeData fm = formula.Value as ItemSpeData;
            // Each group passes its own value as the second argument: 30 for fm.主药 and fm.辅药, and
            // 40 for fm.药引.
            switch (waitforMat)
            {
                case matType.主药:
                    yg.WaitforMats(fm.主药, 30f);
                    break;
                case matType.辅药:
                    // fm.辅药 is handed over as a new array built from a list, while the other two
                    // groups are passed as they stand.
                    List<ItemSpeData.matNode> ls = new List<ItemSpeData.matNode>();
                    ls.AddRange(fm.辅药);
                    yg.WaitforMats(ls.ToArray(), 30f);
                    break;
                case matType.药引:
			        yg.WaitforMats(fm.药引, 40f);
                    break;
            }

            Finish();
        }
    }
}
