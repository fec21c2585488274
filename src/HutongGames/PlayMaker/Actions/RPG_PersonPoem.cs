/*
 * Opens the character poem panel through ResMgr.PersonPoem with a name and the poem text, then
 * finishes at once. When not positive, the delay before scrolling falls back to 0.6 seconds and
 * the scroll time falls back to the whole duration. For example, the defaults give delay 0.6,
 * roll-out 10 and duration 10.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("0RPG_New")]
    [Tooltip("人物诗面板.")]
    public class RPG_PersonPoem : FsmStateAction
    {
        [Tooltip("名字")]
        [RequiredField]
        public FsmString name;

        [UIHint(UIHint.Text)]
        [RequiredField]
        public FsmString poem;

        [Tooltip("完成时间")]
        [RequiredField]
        public FsmFloat duration = 10.0f;

        [Tooltip("滚动诗延时")]
        [RequiredField]
        public FsmFloat delay = -1.0f;

        [Tooltip("滚动持续时间")]
        [RequiredField]
        public FsmFloat rollOut = -1.0f;

        public override void OnEnter()
        {
            // The fallbacks stay local, so a later entry falls back again from the current values.
            float delayValue = delay.Value > 0 ? delay.Value : 0.6f;
            float rollOutValue = rollOut.Value > 0 ? rollOut.Value : duration.Value;

            ResMgr.PersonPoem(name.Value, poem.Value, delayValue, rollOutValue, duration.Value);
            Finish();
	    }
    }
}
