/*
 * Walks the owner's Actor to a random point 4 to 6 units from the target. OnEnter picks the point
 * and turns the actor toward it. OnUpdate moves it each frame through myActor.cc.Move and sends
 * finishEvent on arrival.
 */
namespace HutongGames.PlayMaker.Actions
{
    using UnityEngine;

    [ActionCategoryAttribute("2RPG_AI"), TooltipAttribute("远离目标.")]
    public class RPG_FarAway : FsmStateAction
    {
        [RequiredField, TooltipAttribute("执行者")]
        public FsmOwnerDefault gameObject;
        [RequiredField, TooltipAttribute("目标")]
        public FsmGameObject targetObject;
        public FsmFloat moveSpeed;
        [TooltipAttribute("完成事件")]
        public FsmEvent finishEvent;

        Actor myActor;
        Vector3 myTarget;
        public override void OnEnter()
        {
            myActor = Fsm.GetOwnerDefaultTarget(gameObject).GetComponent<Actor>();
            // Integer Random.Range yields 0 to 359 degrees, and rotating forward about the up axis
            // gives a flat unit direction. That direction is then scaled by a random float from 4
            // to 6.
            var offset = Quaternion.AngleAxis(Random.Range(0, 360), Vector3.up) * Vector3.forward;
            offset *= Random.Range(4f, 6f);
            myTarget = targetObject.Value.transform.position + offset;
            // The look point is set to the actor's own height, so LookAt turns the actor only
            // about the vertical axis.
            offset = myTarget;
            offset.y = myActor.myTr.position.y;
            myActor.myTr.LookAt(offset);
        }

        public override void OnUpdate()
        {
            var v3 = myTarget - myActor.myTr.position;
            v3.y = 0;
            // Arrival is tested on horizontal distance only. A squared distance under 0.1 means
            // within about 0.32 units.
            if (v3.sqrMagnitude < 0.1f)
            {
                Fsm.Event(finishEvent);
                Finish();
            }
            else
            {
                // The direction is recomputed with height included, then normalized and scaled to
                // moveSpeed units per second by Time.deltaTime.
                v3 = myTarget - myActor.myTr.position;
                v3.Normalize();
                myActor.cc.Move(v3 * moveSpeed.Value * Time.deltaTime);
            }
        }


    }
}
