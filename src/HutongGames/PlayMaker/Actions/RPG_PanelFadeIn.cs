/*
 * Shows a panel and fades it in. The panel is activated and a new UIF_Fade component is added to
 * it. FadeIn then runs to Const.WhiteHya over duration seconds with no callback, and the action
 * finishes in the same frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("0RPG_New")]
    [ActionTarget(typeof(GameObject), "gameObject", true)]
    [Tooltip("面板淡入.")]
    public class RPG_PanelFadeIn : FsmStateAction
    {
        [UIHint(UIHint.GameObject)]
        [RequiredField]
        [Tooltip("Optionally store the created object.")]
        public FsmGameObject panelObject;

        public FsmFloat duration = 0.6f;

        public override void OnEnter()
        {
            GameObject go = panelObject.Value;

            go.SetActive(true);

            UIF_Fade fade = go.AddComponent<UIF_Fade>();
            fade.FadeIn(Const.WhiteHya, duration.Value, null);

            this.Finish();
        }
    }
}
