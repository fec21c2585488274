/*
 * Chases a target and picks an action once in range. OnEnter caches the actor and target, squares
 * each range once, and turns toward the target. Each frame, OnUpdate measures the horizontal
 * squared distance and tests skills 1, 2 and 3 in order, then the normal attack range. A skill
 * needs its event set, the target inside its range and a percent roll under its rate. The first
 * test that passes sends its event and finishes; if none passes, the actor turns and moves toward
 * the target.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;

//追击
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("2RPG_AI")]
    [Tooltip("追击目标.")]
    public class RPG_Pursue : FsmStateAction
    {
        [RequiredField]
        [Tooltip("追击者")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("追击目标")]
        public FsmGameObject targetObject;

        [Tooltip("速度追击")]
        public FsmFloat pursueSpeed;

        [Tooltip("普攻距离")]
        public FsmFloat attackDis;

        [Tooltip("技能1")]
        [HasFloatSlider(0, 100)]
        public FsmFloat sk1Rate;
        public FsmFloat sk1Dis;
        public FsmEvent sk1GetEvent;

        [Tooltip("技能1")]
        [HasFloatSlider(0, 100)]
        public FsmFloat sk2Rate;
        public FsmFloat sk2Dis;
        public FsmEvent sk2GetEvent;

        [Tooltip("技能1")]
        [HasFloatSlider(0, 100)]
        public FsmFloat sk3Rate;
        public FsmFloat sk3Dis;
        public FsmEvent sk3GetEvent;

        public FsmEvent getEvent;

        Actor      myActor;
        Transform targetTr;

        /// <summary>
        /// The ranges are kept squared so they can be compared with sqrMagnitude without a square
        /// root. For example, attackDis 2 gives 4.
        /// </summary>
        float attackDisSquat;
        float sk1DisSquat;
        float sk2DisSquat;
        float sk3DisSquat;

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            myActor = go.GetComponent<Actor>();

            // Without a target, DbgHelper.Pause is called and the action finishes, so OnUpdate
            // does not run for this entry.
            if (null == targetObject || null == targetObject.Value) { DbgHelper.Pause(); Finish(); return; }

            targetTr = targetObject.Value.transform;

            attackDisSquat = attackDis.Value * attackDis.Value;

            sk1DisSquat = sk1Dis.Value * sk1Dis.Value;
            sk2DisSquat = sk2Dis.Value * sk2Dis.Value;
            sk3DisSquat = sk3Dis.Value * sk3Dis.Value;

            //转向
            Vector3 mvDIr = targetTr.position;
            mvDIr.y = myActor.myTr.position.y;
            myActor.myTr.LookAt(mvDIr);
        }

        public override void OnUpdate()
        {
            Vector3 mvDIr = targetTr.position - myActor.myTr.position;

            mvDIr.y = 0;
            float dst = mvDIr.sqrMagnitude;
            
            // The roll is a float from 0 to 100, so a rate of 30 passes on about 30% of the frames
            // the target is in range, and a rate of 0 never passes. Because the roll repeats every
            // frame, even a low rate fires soon while the target stays near.
            if (sk1GetEvent != null &&
                dst < sk1DisSquat &&
                UnityEngine.Random.Range(0.0f, 100.0f) < sk1Rate.Value)
            {
                Fsm.Event(sk1GetEvent);
                // Returns at once, so later checks and the movement below don't run this frame.
                Finish(); 
                return;
            }
            
            if (sk2GetEvent != null &&
                dst < sk2DisSquat &&
                UnityEngine.Random.Range(0.0f, 100.0f) < sk2Rate.Value)
            {
                Fsm.Event(sk2GetEvent);
                Finish(); 
                return;
            }

            if (sk3GetEvent != null &&
                dst < sk3DisSquat &&
                UnityEngine.Random.Range(0.0f, 100.0f) < sk3Rate.Value)
            {
                Fsm.Event(sk3GetEvent);
                Finish(); 
                return;
            }

            // The attack check has no event test and no roll. It comes after the skills, so a
            // skill gets its chance first when both ranges hold.
            if (dst < attackDisSquat)
            {
                Fsm.Event(getEvent);
                Finish();
                return;
            }
            
                //转向
            mvDIr = targetTr.position;
            mvDIr.y = myActor.myTr.position.y;
            myActor.myTr.LookAt(mvDIr);
            

            // Unlike the distance check, this direction keeps its height part, so the move also
            // steps toward the target's y.
            mvDIr = targetTr.position - myActor.myTr.position;
            mvDIr.Normalize();

            // Speed is scaled by Time.deltaTime, which makes pursueSpeed units per second at any
            // frame rate.
            myActor.cc.Move(mvDIr * pursueSpeed.Value * Time.deltaTime);
          }
    }
}
