/*
 * Shows a face material on an actor for a set duration through an ActorFace, and stores that
 * face's GameObject. It uses the Actor's own face when there is one. Otherwise it finds or creates
 * an ActorFace under the actor's "BP_Top" point. The action finishes either at once or after
 * delayFinish seconds.
 */
namespace HutongGames.PlayMaker.Actions
{
    using UnityEngine;

    [ActionCategoryAttribute("0RPG_New"), TooltipAttribute("对话框")]
    public class RPG_Face : FsmStateAction
    {
        [TooltipAttribute("表情触发者")]
        public FsmOwnerDefault actorObject;
        [TooltipAttribute("表情材质")]
        public FsmMaterial faceMat;
        [TooltipAttribute("持续时间")]
        public FsmFloat duration = 2.4f;        
        /// <summary>
        /// This defaults to true, so delayFinish only matters when this is switched off.
        /// </summary>
        [TooltipAttribute("立即完成")]
        public FsmBool isFinishImm = true;
        [TooltipAttribute("存储"), UIHint(UIHint.Variable)]
        public FsmGameObject storeObject;

        [TooltipAttribute("完成延时")]
        public FsmFloat delayFinish = 2f;

        public override void OnEnter()
        {
            var actor = Fsm.GetOwnerDefaultTarget(actorObject);

            var act = actor != null ? actor.GetComponent<Actor>() : null;
            var tf = actor != null ? actor.transform : null;
            if(act && act.face)
            {
                // An unset faceMat field passes a null material to Init.
                act.face.Init(faceMat == null ? null : faceMat.Value, duration.Value);
                storeObject.Value = act.face.gameObject;
            }else
            {
                var btop = BaseFun.GetBP(tf, "BP_Top", true);
                // An existing ActorFace anywhere below BP_Top is reused. A new one is created from
                // ResPath.UI_FacePlane only when none is found, so a second call reuses the first
                // face.
                var actorFace = btop.GetComponentInChildren<ActorFace>();
                if(null == actorFace)
                {
                    actorFace = ResMgr.CreateObject<ActorFace>(btop, ResPath.UI_FacePlane);
                }

                actorFace.Init(faceMat == null ? null : faceMat.Value, duration.Value);
                storeObject.Value = actorFace.gameObject;
            }
            

            // For example, with isFinishImm off and delayFinish 2, CoroutineMgr.Invoke calls
            // Finish 2 s later. A zero or negative delay finishes now.
            if (isFinishImm.Value || delayFinish.Value <= 0)
            {
                Finish();
            }else
            {
                Singleton<CoroutineMgr>.Get.Invoke(()=> { Finish(); }, delayFinish.Value);               
            }

        }


    }
}
