/*
 * Plays back a formula's ingredients one at a time. OnEnter creates a bubble panel above the
 * actor's BP_Top point and starts a coroutine, keeping its handle in _ct. The coroutine walks the
 * materials of fm.主药, then fm.辅药, then fm.药引. For each material it turns the actor toward the
 * plate that the UIF_ZhiYao panel returns and shows the material in the bubble. OnExit stops a
 * running coroutine and removes the bubble, while a completed run destroys the bubble itself
 * before finishing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("回忆药方和药材图标.")]
	[ActionCategory("0RPG_New")]
	public class RPG_FormulaRecall : FsmStateAction
	{
        [CheckForComponent(typeof(Actor))]
        [RequiredField]
        [Tooltip("角色")]
        public FsmOwnerDefault gameObject;
        [RequiredField]
        [Tooltip("药方")]
        public FsmObject formula = new FsmObject { UseVariable = true};
        [CheckForComponent(typeof(UIF_ZhiYao))]
        [RequiredField]
        [Tooltip("制药面板")]
        public FsmGameObject zhiyaoPanel = new FsmGameObject { UseVariable = true };
        [Tooltip("间隔")]
        public float interval = 2;

        Coroutine _ct;
        UIF_Bubble _buttle;

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (!go)
            {
                Debug.LogError("err: own obj is null.");
                // Without an owner the action only logs and returns, so no bubble is created and
                // no coroutine is started.
                return;
            }
            Actor actor = go.GetComponent<Actor>();

            // The bubble is created before the coroutine starts because Product shows every
            // material in it and destroys it at the end.
            _buttle = ResMgr.InitScenePanel<UIF_Bubble>(ResPath.UI_PanelPath_XXPopo);
            _buttle.Bind(actor.transform.GetBP("BP_Top"));

            _ct = StartCoroutine(Product(actor));
        }

        public override void OnExit()
        {
            // The bubble is destroyed here only while a coroutine handle is held; _ct is not
            // cleared when Product runs to the end, and that path destroys the bubble itself.
            if (_ct != null)
            {
                StopCoroutine(_ct);
                _ct = null;
                if (_buttle)
                    Object.Destroy(_buttle.gameObject);
            }
        }

        IEnumerator Product(Actor a)
        {
            UIF_ZhiYao zhiyao = zhiyaoPanel.Value.GetComponent<UIF_ZhiYao>();
            ItemSpeData fm = formula.Value as ItemSpeData;

            // Materials are gathered in a fixed order, fm.主药 then fm.辅药 then fm.药引, and are shown
            // in that order.
            List<ItemSpeData.matNode> ls = new List<ItemSpeData.matNode>();
            ls.AddRange(fm.主药);
            ls.AddRange(fm.辅药);
            ls.AddRange(fm.药引);
            for(int i = 0; i < ls.Count; i++)
            {
                ItemMaterialData mat = ls[i].item as ItemMaterialData;
                GameObject pz = zhiyao.QueryPanZiByMat(mat);
                a.FaceTo(pz.transform.position);
                _buttle.Show(mat);
                // Each material holds for interval seconds, the last one included, so four
                // materials at the default 2 keep the action running about 8 seconds before
                // Finish.
                yield return new WaitForSeconds(interval);
            }

            Object.Destroy(_buttle.gameObject);
            Finish();
        }
    }
}
