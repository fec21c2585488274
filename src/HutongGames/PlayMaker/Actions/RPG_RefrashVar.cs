/*
 * Refreshes PlayMaker globals: g_CurPlayer and g_MainCam are set from ResMgr's controlled player
 * and camera when those exist, and are left unchanged otherwise. The team then refreshes its own
 * variables.
 */
using UnityEngine;
using HutongGames.PlayMaker;


namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("0RPG_New")]
    [Tooltip("刷新脚本全局变量")]
    public class RPG_RefrashVar : FsmStateAction
    {
        public override void OnEnter()
        {
            if (ResMgr.curCtrlPlayer)
            {
                BaseFun.SetGlobalGameObject("g_CurPlayer", ResMgr.curCtrlPlayer.gameObject);
            }

            if (ResMgr.curCam) 
            {
                BaseFun.SetGlobalGameObject("g_MainCam", ResMgr.curCam.gameObject); 
            }

            Team.Get.RefrashVar();
            Finish();
	    }
    }
}
