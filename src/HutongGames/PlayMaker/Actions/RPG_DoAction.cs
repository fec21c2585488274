/*
 * Plays a named clip on the owner's Animator when the state is entered, and hands the rest to a
 * coroutine that CoroutineMgr runs for that object under the key "RPG_PlayAction". In loop mode
 * the coroutine replays the clip while it is still the current state. Otherwise it waits until the
 * clip nears its end, blends into finishAction, and sends finishEvent. The _animator field is the
 * state that OnEnter and both coroutines share.
 */
namespace HutongGames.PlayMaker.Actions
{
    using UnityEngine;
    using System.Collections;

    [ActionCategoryAttribute("0RPG_New"), TooltipAttribute("执行动作.")]
    public class RPG_DoAction : FsmStateAction
    {
        [RequiredField, TooltipAttribute("控制的对象")]
        public FsmOwnerDefault gameObject;
        [TooltipAttribute("指定播放的动作")]
        public FsmString action;
        [TooltipAttribute("淡入时间")]
        public FsmFloat fadeIn = 0f;
        [TooltipAttribute("淡出时间")]
        public FsmFloat fadeOut = 0f;
        [TooltipAttribute("是否循环")]
        public FsmBool isLoop;
        [TooltipAttribute("是否群组行为")]
        public FsmBool isGroup;
        [TooltipAttribute("是否立即完成")]
        public FsmBool isFinishImm;
        [TooltipAttribute("完成后切换到的动作")]
        public FsmString finishAction = "idle";
        [TooltipAttribute("完成事件")]
        public FsmEvent finishEvent;

        /// <summary>
        /// OnEnter sets this and both coroutines read it. Their while loops stop once it becomes
        /// null or its component is destroyed, because Unity objects test false then.
        /// </summary>
        Animator _animator;

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go)
            {
                Singleton<CoroutineMgr>.Get.FunStopAll(go);

                _animator = go.GetComponent<Animator>();

                // A fadeIn above zero cross-fades over that many seconds. Otherwise Play on layer
                // -1 at normalized time 0 restarts the state from its first frame.
                if (fadeIn.Value > 0)
                {
                    _animator.CrossFadeInFixedTime(action.Value, fadeIn.Value);
                }
                else
                {
                    _animator.Play(action.Value, -1, 0);
                }
                if (isLoop.Value)
                {
                    var info = _animator.GetCurrentAnimatorStateInfo(0);
                    Singleton<CoroutineMgr>.Get.FunStart(go, "RPG_PlayAction", Loop());
                }
                else
                {
                    Singleton<CoroutineMgr>.Get.FunStart(go, "RPG_PlayAction", Next());                    
                }

            }
            
            // The action can finish here while the coroutine keeps running on the object. If no
            // object was found and isFinishImm is off, nothing finishes the action.
            if (isFinishImm.Value)
            {
                Finish();
            }
        }

        /// <summary>
        /// Keeps the clip going after a short start delay, checking once per frame on layer 0.
        /// </summary>
        IEnumerator Loop()
        {
            //等动作开始播放
            yield return new WaitForSeconds(0.05f + fadeIn.Value);

            while (_animator)
            {
                AnimatorStateInfo info = _animator.GetCurrentAnimatorStateInfo(0);
                // Another state has taken over the layer, so the loop ends and the clip is no
                // longer forced to replay.
                if (!info.IsName(action.Value))
                {
                    break;
                }
                // A clip that is not set to loop is restarted once it reaches its end. A clip
                // marked as looping repeats by itself and is left alone.
                if (info.normalizedTime >= 1 && !info.loop)
                {
                    _animator.Play(action.Value, -1, 0);
                }
                yield return 0;
            }
        }
        /// <summary>
        /// Waits for the clip to near its end, blends into finishAction, then sends finishEvent and
        /// finishes.
        /// </summary>
        IEnumerator Next()
        {
            //等动作开始播放
            yield return new WaitForSeconds(0.05f + fadeIn.Value);
            while (_animator)
            {
                AnimatorStateInfo info = _animator.GetCurrentAnimatorStateInfo(0);
                // The fractional part gives the progress through the current cycle, and leftTime
                // is the seconds that cycle has left. For example, with a 2 s clip at
                // normalizedTime 0.75, leftTime is 0.5 s. With fadeOut at 0.6, the second branch
                // below blends over 0.6 s.
                float nt = info.normalizedTime % 1;
                float leftTime = (1 - nt) * info.length;
                // With no fadeOut, the switch happens once the clip is past 90% of its cycle,
                // using a fixed 0.1 s blend.
                if(fadeOut.Value == 0 && nt > 0.9f)
                {
                    // An empty finishAction skips the blend, but the wait and the finish event
                    // still happen.
                    if (finishAction.Value.Length > 0)
                    {
                        _animator.CrossFadeInFixedTime(finishAction.Value, 0.1f);
                    }
                    yield return new WaitForSeconds(0.1f);
                    break;
                }

                if (leftTime < fadeOut.Value)
                {
                    if (finishAction.Value.Length > 0)
                    {
                        _animator.CrossFadeInFixedTime(finishAction.Value, fadeOut.Value);
                    }
                    yield return new WaitForSeconds(fadeOut.Value);
                    break;
                }
                yield return 0;
            }

            // This is reached after either break, or right away once the Animator is gone.
            Fsm.Event(finishEvent);
            Finish();
        }
    }
}
