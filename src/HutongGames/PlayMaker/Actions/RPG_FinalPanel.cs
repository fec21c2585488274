namespace HutongGames.PlayMaker.Actions
{
    using UnityEngine;

    [ActionCategoryAttribute("0RPG_New"), TooltipAttribute("游戏结束")]
    public class RPG_FinalPanel : FsmStateAction
    {
        public override void OnEnter()
        {
            // As on death, the team gives up control before the ending shows.
            Team.Get.OnLeaveCtrl(true, true, 0.6f);
            UIF_Final uif_final = null;
            // The prefab path is built under Application.dataPath. uif_final is only the ref
            // target that InitPanel fills.
            ResMgr.InitPanel(Application.dataPath + "/Resources/Panels/FinalPanel.prefab",ref uif_final);
            Finish();
        }

    }
}
