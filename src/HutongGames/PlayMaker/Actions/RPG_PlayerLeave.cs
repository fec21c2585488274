/*
 * Removes a hero from the team. The object is stored in storeObject. When it has a Player
 * component, a centre tip shows the hero's name and Team.Get.Leave is called; without one an error
 * is logged. The action finishes in the same frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;


namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("0RPG_New")]
    [ActionTarget(typeof(GameObject), "gameObject", true)]
    [Tooltip("角色离开队伍.")]
    public class RPG_PlayerLeave : FsmStateAction
    {
        [RequiredField]
        [Tooltip("离开的玩家对象.")]
        public FsmGameObject gameObject;

        [UIHint(UIHint.GameObject)]
        [Tooltip("Optionally store the created object.")]
        public FsmGameObject storeObject;

        public override void OnEnter()
        {
            GameObject go = gameObject.Value;
            storeObject.Value = go;

            Player player = go.GetComponent<Player>();
            if (player)
            {
                ResMgr.ShowCenterTip(string.Format("<color=red>{0}</color>　离开队伍", player.data.Name));
                Team.Get.Leave(player);
            }
            else
            {
                Debug.LogError("不存在Player脚本", go);
            }

            this.Finish();
	    }
    }
}
