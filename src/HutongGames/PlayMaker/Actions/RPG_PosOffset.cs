/*
 * Adds an offset to a stored Vector3, either along world axes or along the reference object's
 * rotated axes, then finishes at once. Nothing changes when the reference object is missing.
 */
using UnityEngine;
using HutongGames.PlayMaker;

//偏移量位置
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("0RPG_New")]
    [Tooltip("修改位置偏移.")]
    public class RPG_PosOffset : FsmStateAction
    {
        [Tooltip("参考对象.")]
        [RequiredField]
        public FsmGameObject gameObject;
        
        [UIHint(UIHint.GameObject)]
        [Tooltip("变量.")]
        public FsmVector3 storeVector;

        [Tooltip("偏移量.")]
        [RequiredField]
        public FsmVector3 offset;

        [Tooltip("坐标系.")]
        public Space space;

        public override void OnEnter()
        {
            if (gameObject.Value)
            {
                Transform tr = gameObject.Value.transform;
                if (Space.World == space)
                {
                    // The offset accumulates: each entry adds to the stored value, not to the
                    // object's position.
                    storeVector.Value += offset.Value;
                }
                else
                {
                    // In Self space the offset is turned by the object's world rotation. For
                    // example, an object turned 90° about Y maps offset (0, 0, 1) to (1, 0, 0).
                    storeVector.Value += tr.rotation * offset.Value;
                }
            }
        
            Finish();
        }
    }
}
