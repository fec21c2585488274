/*
 * Turns one object to face another in a single step when the state is entered, then finishes at
 * once so the state can move on.
 */
namespace HutongGames.PlayMaker.Actions
{
    using UnityEngine;

    [ActionCategory("0RPG_New"), Tooltip("朝向目标-瞬间执行一次")]
    public class RPG_DirTo : FsmStateAction
    {
        [RequiredField, Tooltip("The GameObject to rotate.")]
        public FsmOwnerDefault gameObject;
        [RequiredField, Tooltip("The GameObject to Look At.")]
        public FsmOwnerDefault targetObject;

        public override void OnEnter()
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            var target = Fsm.GetOwnerDefaultTarget(targetObject);
            // Transform.LookAt aims the forward axis straight at the target, so a higher or lower
            // target also tilts the object.
            go.transform.LookAt(target.transform);
            Finish();
        }
    }
}
