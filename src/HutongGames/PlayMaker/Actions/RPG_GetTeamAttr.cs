/*
 * Reads one team attribute, chosen by attrType, from Team.QueryTeamAttr into a float variable and
 * finishes at once.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("获取队伍属性.")]
	[ActionCategory("0RPG_New")]
	public class RPG_GetTeamAttr : FsmStateAction
	{
        [Tooltip("属性类型")]
        public Team.TeamAttrType attrType;
		[Tooltip("存储值")]
		[RequiredField]
		public FsmFloat attrValue = new FsmFloat{ UseVariable = true};

        public override void OnEnter()
        {
            attrValue.Value = Singleton<Team>.Get.QueryTeamAttr(attrType);
            Finish();
			
		}
	}
}
