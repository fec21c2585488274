/*
 * Opens a treasure box. When the owner has a Box component, its OnOpen is called; otherwise an
 * error is logged. The action finishes in the same frame in every case, including a missing owner.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("0RPG_New")]
    [Tooltip("开启宝箱.")]
    public class RPG_OpenBox : FsmStateAction
    {
        [RequiredField]
        [Tooltip("执行者.")]
        public FsmOwnerDefault gameObject;

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go)
            {
                Box box = go.GetComponent<Box>();
                if (box) { box.OnOpen(); }
                else { Debug.LogError("对象挂接宝箱组件.", go); }
            }
            this.Finish();
        }
    }
}
