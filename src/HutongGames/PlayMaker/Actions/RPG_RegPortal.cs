/*
 * Registers a teleport portal with the team's portal list the first time its event ID is seen. It
 * records the active scene's name, the full hierarchy paths of the player and camera placement
 * objects, and a location name. When the ID is already active, or the owner is missing, nothing is
 * registered and the action finishes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("1RPG_Action")]
    [Tooltip("添加传送阵.")]
    public class RPG_RegPortal : FsmStateAction
    {
        [RequiredField]
        [Tooltip("控制的对象")]
        public FsmOwnerDefault gameObject;

        [Tooltip("玩家位置")]
        public FsmGameObject rolePos;

        [Tooltip("摄像机位置")]
        public FsmGameObject camPos;

        [UIHint(UIHint.GameObject)]
        [Tooltip("传送阵事件ID")]
        public FsmInt eventID;

        public override void OnEnter()
        {
            //重内未被激活
            if (false == Team.Get.portal.IsActive(eventID.Value))
            {
                GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
                if (go == null) { Finish(); return; }

                // The destination recorded is the scene that is open now.
                string destSceneName = SceneManager.GetActiveScene().name;
                // SP_SceneName on the owner names the portal; without one, the current place's name.
                SP_SceneName sp = go.GetComponent<SP_SceneName>();

                string roleTr = BaseFun.GetFullPath(rolePos.Value);
                string camTr = BaseFun.GetFullPath(camPos.Value);

                Team.Get.portal.Active(eventID.Value, destSceneName, roleTr, camTr, sp ? sp.m_Location : ResMgr.scnName);
            }

            Finish();

        }
    }
}
