/*
 * Pushes a float score from an FSM variable into the UIF_ZhiYao panel through SetScore and
 * finishes at once.
 */
using UnityEngine;


namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("刷新分数.")]
	[ActionCategory("0RPG_New")]
	public class RPG_FormulaScore : FsmStateAction
	{
        [CheckForComponent(typeof(UIF_ZhiYao))]
        [Tooltip("制药面板")]
        [RequiredField]
        public FsmGameObject zhiyaoPanel = new FsmGameObject { UseVariable = true };
		[UIHint(UIHint.Variable)]
		[RequiredField]
		public FsmFloat zhiyaoScore;

        public override void OnEnter()
        {
            UIF_ZhiYao zhiyao = zhiyaoPanel.Value.GetComponent<UIF_ZhiYao>();
            // The cast truncates toward zero, so a score of 87.9 is passed as 87.
            zhiyao.SetScore((int)zhiyaoScore.Value);
            Finish();
        }
    }
}
