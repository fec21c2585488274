/*
 * Moves the owner to a fixed distance from the target along the line from the target to the owner,
 * in one step, then finishes.
 */
namespace HutongGames.PlayMaker.Actions
{
    using UnityEngine;

    [ActionCategoryAttribute("2RPG_AI"), TooltipAttribute("追击目标.")]
    public class RPG_Drag : FsmStateAction
    {
        [RequiredField, Tooltip("追击者")]
        public FsmOwnerDefault gameObject;
        [RequiredField, Tooltip("追击目标")]
        public FsmGameObject targetObject;
        [Tooltip("拉到目标附近多远")]
        public FsmFloat dragDis;

        public override void OnEnter()
        {
            Transform mytr = Fsm.GetOwnerDefaultTarget(gameObject).transform;
            Transform tgtr = targetObject.Value.transform;
            var cp = mytr.position - tgtr.position;
            // Setting y to 0.5 before normalizing adds a little lift. For example, with the owner
            // at (3,0,4), the target at the origin and dragDis 2, the result is about
            // (1.19,0.2,1.59). An owner standing right on the target is placed straight above it.
            cp.y = 0.5f;
            mytr.position = tgtr.position + cp.normalized * dragDis.Value;
            Finish();
        }
    }

}
