/*
 * Walks a monster to one random point near its spawn position. OnEnter picks the point and turns
 * the actor toward it on the horizontal plane. OnUpdate then moves the actor's cc toward the point
 * each frame. Once the horizontal gap is small, it sends finishEvent and finishes. A new point is
 * picked on each entry.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("2RPG_AI")]
    [Tooltip("怪物巡逻.")]
    public class RPG_Patrol : FsmStateAction
    {
        [RequiredField]
        [Tooltip("控制的对象")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("出生点")]
        public FsmVector3 spawnPos;

        public FsmFloat patrolRadius;
        public FsmFloat patrolSpeed;

        [Tooltip("完成事件")]
        public FsmEvent finishEvent;

        Actor myActor;
        Vector3 mvTarget = Vector3.zero;

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if( go == null ) { Finish(); return; }

            myActor = go.GetComponent<Actor>();
            
            // The heading is a whole number of degrees, because integer Range gives 0..359, and it
            // is scaled by a distance from 0 to patrolRadius. For example, 90° and 3 gives
            // spawnPos + (3, 0, 0).
            Vector3 dir = Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), Vector3.up) * Vector3.forward;
            dir *= UnityEngine.Random.Range(0.0f, patrolRadius.Value);
            mvTarget = spawnPos.Value + dir;

            // Looking at the target at the actor's own height limits the turn to yaw.
            dir = mvTarget;
            dir.y = myActor.myTr.position.y;
            myActor.myTr.LookAt(dir);
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            Vector3 mvDIr = mvTarget - myActor.myTr.position;
            mvDIr.y = 0;
            // 0.1 is a squared distance, so arrival means within about 0.32 units horizontally.
            if (mvDIr.sqrMagnitude < 0.1f)
            {
                this.Fsm.Event(finishEvent);
		        Finish();
            }
            else
            {
                // The direction is recomputed with its height part, so the step can also move
                // toward the target's y.
                mvDIr = mvTarget - myActor.myTr.position;
                mvDIr.Normalize();
                // While cc is disabled there is no movement, but the arrival check still runs each
                // frame.
                if (myActor.cc.enabled)
                {
                    myActor.cc.Move(mvDIr * patrolSpeed.Value * Time.deltaTime);
                }
	        }
	    }
    }
}
