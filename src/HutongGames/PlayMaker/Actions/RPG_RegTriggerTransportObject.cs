/*
 * Adds the owner object to ResMgr.triggerTransportObj and finishes. A missing owner adds nothing.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("1RPG_Action")]
    [Tooltip("登记一个剧情模式下的传送点触发对象.")]
    public class RPG_RegTriggerTransportObject : FsmStateAction
    {
        [RequiredField]
        [Tooltip("控制的对象")]
        public FsmOwnerDefault gameObject;

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null) { Finish(); return; }

            ResMgr.triggerTransportObj.Add(go);

            Finish();
        }
    }
}
