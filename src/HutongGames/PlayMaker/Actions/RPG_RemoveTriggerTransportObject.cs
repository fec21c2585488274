/*
 * Takes the owner object back out of ResMgr.triggerTransportObj, the collection
 * RPG_RegTriggerTransportObject adds to, and finishes. A missing owner removes nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("1RPG_Action")]
    [Tooltip("移除交互对象.")]
    public class RPG_RemoveTriggerTransportObject : FsmStateAction
    {
        [RequiredField]
        [Tooltip("移除的对象")]
        public FsmOwnerDefault gameObject;

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null) { Finish(); return; }

            ResMgr.triggerTransportObj.Remove(go);

            Finish();
        }
    }
}
