/*
 * Fades a panel out by adding a new UIF_Fade component to it and calling FadeOut with Color.white
 * over duration seconds, with no completion callback. The action finishes at once, so the fade
 * continues after the state moves on, and the panel is not activated first.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("0RPG_New")]
    [ActionTarget(typeof(GameObject), "gameObject", true)]
    [Tooltip("面板淡入.")]
    public class RPG_PanelFadeOut : FsmStateAction
    {
        [UIHint(UIHint.GameObject)]
        [RequiredField]
        [Tooltip("Optionally store the created object.")]
        public FsmGameObject panelObject;

        public FsmFloat duration = 0.6f;

        public override void OnEnter()
        {
            GameObject go = panelObject.Value;

            UIF_Fade fade = go.AddComponent<UIF_Fade>();
            fade.FadeOut(Color.white, duration.Value, null);
            this.Finish();
        }
    }
}
