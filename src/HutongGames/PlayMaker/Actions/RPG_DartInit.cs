/*
 * Hands a spawned dart its target Actor and the owner's PlayMakerFSM through SkillDart.Init. It
 * skips setup when the bullet, its SkillDart, or the Actor is missing, and finishes in every case.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("0RPG_New")]
	[Tooltip("初始化暗器.")]
	public class RPG_DartInit : FsmStateAction
	{
		[UIHint(UIHint.Variable)]
		[CheckForComponent(typeof (SkillDart))]
		[Tooltip("创建的子弹对象")]
		public FsmGameObject bulletGO;

		[UIHint(UIHint.Variable)]
		[Tooltip("目标对象")]
		public FsmObject targetActor;
	

		public override void OnEnter()
		{
			if (bulletGO.Value)
			{
				SkillDart script = bulletGO.Value.GetComponent<SkillDart>();
				Actor actor = targetActor.Value as Actor;
				if (script && actor)
				{
					script.Init(actor, Owner.GetComponent<PlayMakerFSM>());
				}
			}
			Finish ();
		}
	}
}
