/*
 * Fades the shared curtain UI from clear to a chosen colour. The mode first puts the curtain
 * either below other UI, covering only the scene, or on top of everything, and the fade then runs
 * for duration seconds. With isFinishImm the action finishes at once and the fade carries on
 * alone; otherwise the fade's completion callback finishes the action.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("0RPG_New")]
    [Tooltip("幕布")]
    public class RPG_OpenCurtain : FsmStateAction
    {
        public enum Type
        {
            仅覆盖场景,
            覆盖全部
        }
        
        [Tooltip("方式.")]
        public Type overType;

        [RequiredField]
        [Tooltip("目标色.")]
        public FsmColor toColor = Color.black;

        [RequiredField]
        [Tooltip("时间.")]
        public FsmFloat duration = 0.618f;

        [Tooltip("是否立即完成")]
        public FsmBool isFinishImm = true;

        public override void OnEnter()
        {
            switch (overType)
            {
                case Type.仅覆盖场景: ResMgr.UI_Cartain.PressBottom(); break;
                case Type.覆盖全部: ResMgr.UI_Cartain.BringTop(); break;
                // Any other value leaves the curtain's layering as it was before the fade.
                default:
                    break;
            }

            if (isFinishImm.Value)
            {
                ResMgr.UI_Cartain.FadeIn(duration.Value, Color.clear, toColor.Value, null);
                Finish();
            }
            else
            {
                ResMgr.UI_Cartain.FadeIn(duration.Value, Color.clear, toColor.Value, () =>
                {
                    Finish();
                });
            }
        }
    }
}
