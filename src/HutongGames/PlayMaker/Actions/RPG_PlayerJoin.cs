/*
 * Adds a hero to the team. The object is stored in storeObject, and its Player component is
 * initialised with combat attributes looked up by the player's ID and playerLevel. The player then
 * joins Team.Get. A centre tip announces the join only when the team already has members. Objects
 * without Player only log an error, and the action finishes in the same frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("0RPG_New")]
    [ActionTarget(typeof(GameObject), "gameObject", true)]
    [Tooltip("创建一个游戏对象, 通常使用预制.")]
    public class RPG_PlayerJoin : FsmStateAction
    {
        [RequiredField]
        [Tooltip("加入的玩家对象.")]
        public FsmGameObject gameObject;

        [UIHint(UIHint.GameObject)]
        [Tooltip("Optionally store the created object.")]
        public FsmGameObject storeObject;

        [RequiredField]
        public FsmInt playerLevel = 1;

        public override void OnEnter()
        {
            GameObject go = gameObject.Value;
            storeObject.Value = go;

            Player player = go.GetComponent<Player>();
            if (player)
            {
                FtAttr ftAttr = CsvMgr.QueryFtAttr(player.data.ID, playerLevel.Value);
                // Init receives the name of the storeObject variable, not the object's name.
                player.Init(storeObject.Name, new Player.CurAttr(ref ftAttr));
                
                //已经是队长，则不再广播消息
                if (Team.Get.MemberCount() > 0)
                {
                    ResMgr.ShowCenterTip(string.Format("<color=red>{0}</color>　加入队伍", player.data.Name));
                }

                Team.Get.Add(player);
                // The first hero of a new team is the one the player controls.
                if (Team.Get.MemberCount() == 1)
                    ResMgr.curCtrlPlayer = player;
            }
            else
            {
                Debug.LogError("不存在Player脚本", go);
            }
            
            this.Finish();
	    }
    }
}
