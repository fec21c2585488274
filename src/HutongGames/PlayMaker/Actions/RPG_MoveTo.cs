/*
 * Moves the owner object along a Bezier path and reacts when the path ends. On entry it sets the
 * path object's CameraPathBezier view mode and target, gives the owner's transform and the
 * duration to the path's CameraPathBezierAnimator, and plays it from the start. The animator's
 * AnimationFinished event calls OnFinish. OnFinish plays the stop clip, can level the rotation,
 * unsubscribes, finishes the action and sends finishEvent. OnExit drops the handler if the state
 * is left before the path ends, unless the action was set to finish immediately.
 */
using UnityEngine;
using HutongGames.PlayMaker;

//沿指定曲线物体运动
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("0RPG_New")]
    [Tooltip("沿指定曲线移动物体.")]
    public class RPG_MoveTo : FsmStateAction
    {
        [RequiredField]
        [Tooltip("移动的物体.")]
        public FsmOwnerDefault gameObject;

        [ActionSection("沿指定曲线")]
        [RequiredField]
        [CheckForComponent(typeof(CameraPathBezierAnimator))]
        [CheckForComponent(typeof(CameraPathBezier))]
        [Tooltip("沿曲线.")]
        public FsmGameObject alongPathObject;

        [Tooltip("朝向控制")]
        public CameraPathBezier.viewmodes viewMode;

        [Tooltip("朝向目标时指定目标")]
        public FsmGameObject viewTarget = new FsmGameObject { UseVariable = true };

        [Tooltip("持续时间.")]
        public FsmFloat duration;

        [Tooltip("移动结束时，归零XZ轴的旋转.")]
        public FsmBool modifyFov = false;

        [Tooltip("移动结束时，归零XZ轴的旋转.")]
        public FsmBool isXZReset;

        [Tooltip("是否立即完成.")]
        public FsmBool isFinishImm;

        [Tooltip("完成事件.")]
        public FsmEvent finishEvent;

        [Tooltip("修正到激活.")]
        public FsmBool modifiedToActive = true;

        [ActionSection("自动播放指定动作")]
        public FsmString autoPlayRun = "run";
        public FsmString autoStopRun = "idle";

        /// <summary>
        /// _ani is cleared on each entry, so OnFinish only plays the stop clip on an Animator found
        /// during the current entry. _alongPathAni keeps the animator the handler was added to, so
        /// OnExit and OnFinish remove it from the same one.
        /// </summary>
        Animator _ani;
        CameraPathBezierAnimator _alongPathAni;
 
        public override void OnEnter()
        {
            _ani = null;
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (!go)
            {
                Debug.LogError("err: own obj is null.");
                return;
            }

            if (modifiedToActive.Value)
            {
                go.SetActive(true);
            }

            // The path object needs both components, as the CheckForComponent attributes state.
            // When viewTarget is left as None, the curve's target is cleared to null.
            CameraPathBezier bezCurve = alongPathObject.Value.GetComponent<CameraPathBezier>();
            bezCurve.mode = viewMode;
            bezCurve.target = viewTarget.IsNone ? null : viewTarget.Value.transform;

            _alongPathAni = alongPathObject.Value.GetComponent<CameraPathBezierAnimator>();
            _alongPathAni.animationTarget = go.transform;
            _alongPathAni.pathTime = duration.Value;
            // The handler is added on every entry and removed in OnFinish, or in OnExit when the state
            // is left before the path ends, so the shared path animator doesn't call back into a later
            // state; only an immediate finish (below) keeps it for the path's end.
            _alongPathAni.AnimationFinished += OnFinish;

            // FOV handling is switched on only when modifyFov is set and the moved object also has
            // a Camera.
            _alongPathAni.isCamera = modifyFov.Value && go.GetComponent<Camera>() != null;

            // Seeking to 0 before Play starts each entry's run from the beginning of the path.
            _alongPathAni.Seek(0);
            _alongPathAni.Play();

            _ani = go.GetComponent<Animator>();
            // An empty autoPlayRun skips the clip. Layer -1 makes the Animator play the state on
            // the first layer that has it.
            if (autoPlayRun.Value.Length > 0 && _ani)
            {
                _ani.Play(autoPlayRun.Value, -1);
            }

            // With isFinishImm the state can move on while the object is still travelling.
            // OnFinish still fires at the path's end and sends finishEvent then.
            if (isFinishImm.Value)
            {
                this.Finish();
            }
        }

        public override void OnExit()
        {
            // This is skipped for an immediate finish, because the state can be left right after
            // OnEnter, and removing the handler here would lose the end-of-path callback.
            if (_alongPathAni && !isFinishImm.Value)
            {
                _alongPathAni.AnimationFinished -= OnFinish;
            }
        }

        void OnFinish()
        {
            if (autoStopRun.Value.Length > 0 && _ani)
            {
                _ani.Play(autoStopRun.Value, -1);
            }

            // Only the yaw is kept. For example, local Euler (10, 90, 5) becomes (0, 90, 0), which
            // leaves the object upright after a tilted path.
            if (isXZReset.Value)
            {
                var eulerAngles = _alongPathAni.animationTarget.localRotation.eulerAngles;
                eulerAngles.x = 0;
                eulerAngles.z = 0;
                _alongPathAni.animationTarget.localRotation = Quaternion.Euler(eulerAngles);
            }

            // Unsubscribing here stops this entry from receiving a later path end. Finish runs
            // before the event, so the action is done before the state changes.
            _alongPathAni.AnimationFinished -= OnFinish;
            this.Finish();
            this.Fsm.Event(finishEvent);
        }
    }
}
