/*
 * Teaches a skill to the Player component on the given object, optionally applying it at once and
 * showing a centre tip. The action finishes whether or not a Player was found.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("玩家学会技能.")]
	[ActionCategory("0RPG_New")]
	[ActionTarget(typeof(Player),"gameObject", true)]
	public class RPG_GetSkill : FsmStateAction
	{
        [RequiredField]
        [Tooltip("玩家对象.")]
        public FsmGameObject gameObject;
        [Tooltip("获得的技能")]
		[RequiredField]
        public SkillNode skill;
		[RequiredField]
		public FsmBool bCenterTip = true;
        [Tooltip("提示")]
        public FsmString tipPre = "掌握 ";
		[RequiredField]
		public FsmBool bAutoApply = true;

        public override void OnEnter()
        {
            // The target is read from an FsmGameObject field, so the FSM's owner is not used here.
            GameObject go = gameObject.Value;
            Player player = go.GetComponent<Player>();
            if (player)
            {
                player.m_Skill.SkillGet(skill, bAutoApply.Value);
                if (bCenterTip.Value)
                {
                    // The tip's display time is fixed at 5 here, whereas RPG_GetItem sets it from
                    // its duration field.
                    ResMgr.ShowCenterTip(tipPre.Value + skill.GetCenterTip(), 5f, true, false, TextAnchor.MiddleCenter);
                }
            }
            else
            {
                // Passing go as the context lets the log entry point at the object in the editor.
                Debug.LogError("不存在Player脚本", go);
            }
            Finish();
		}
	}
}
