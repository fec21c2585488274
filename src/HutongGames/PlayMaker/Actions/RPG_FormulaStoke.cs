/*
 * Lays out a formula's ingredients on plates over time. A coroutine joins fm.主药, fm.辅药 and fm.药引
 * into one list, optionally reorders it, and pairs entry i with child i of panziParent. For each
 * pair it waits interval seconds and activates the plate. It then attaches a UIF_YaoCai label at
 * the plate's BP_Top and registers the material with the UIF_ZhiYao panel through AddMat.
 * trueEvent is sent only when every material has found a plate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("根据配方生成原料.")]
	[ActionCategory("0RPG_New")]
	public class RPG_FormulaStoke : FsmStateAction
	{
        [RequiredField]
        [Tooltip("配方")]
        public FsmObject formula = new FsmObject { UseVariable = true };
        [CheckForComponent(typeof(UIF_ZhiYao))]
        [Tooltip("制药面板")]
        [RequiredField]
        public FsmGameObject zhiyaoPanel;
        [Tooltip("盘子")]
        [RequiredField]
        public FsmGameObject panziParent;
        [Tooltip("产出间隔")]
        public float interval = 2;
        [Tooltip("随机顺序")]
        public bool randOrder = true;

        public FsmEvent trueEvent;
        public FsmEvent falseEvent;
        public override void OnEnter()
        {
            StartCoroutine(Product());
        }

        IEnumerator Product()
        {
            UIF_ZhiYao zhiyao = zhiyaoPanel.Value.GetComponent<UIF_ZhiYao>();
            ItemSpeData fm = formula.Value as ItemSpeData;
            
            List<ItemSpeData.matNode> ls = new List<ItemSpeData.matNode>();
            ls.AddRange(fm.主药);
			ls.AddRange(fm.辅药);
			ls.AddRange(fm.药引);

            // When randOrder is set, the list is replaced by ls.RandOrder() before any plate is
            // assigned, so the plate a material lands on follows the new order.
            if(randOrder)
                ls = ls.RandOrder();
            
            for(int i = 0; i < ls.Count; i++)
            {
                // Plates are picked by child index, so panziParent needs at least as many children
                // as the formula has materials; with 6 materials and 5 children, five are laid out
                // and index 5 takes the branch below.
                Transform pz = i < panziParent.Value.transform.childCount ? panziParent.Value.transform.GetChild(i) : null;
                if(pz)
                {
                    // The wait comes before each placement, so even the first material appears
                    // only after interval seconds.
                    yield return new WaitForSeconds(interval);

                    ItemMaterialData mat = ls[i].item as ItemMaterialData;

                    pz.gameObject.SetActive(true);
                    UIF_YaoCai fb = ResMgr.InitScenePanel<UIF_YaoCai>(ResPath.UI_PanelPath_YaoCai);
                    fb.Bind(pz.GetBP("BP_Top"));
                    fb.Init(mat.m_ProductName);
                    // Registers the material with the panel together with the plate object it was
                    // placed on.
                    zhiyao.AddMat(mat, pz.gameObject);
                }
                else
                {
                    // A missing plate stops the layout at that index, sends falseEvent and
                    // finishes, without the trueEvent below.
                    Fsm.Event(falseEvent);
                    Finish();
                    yield break;
                }
            }

            Fsm.Event(trueEvent);
            Finish();
        }
    }
}
