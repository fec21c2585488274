/*
 * Applies a thrown dart to the target it hit. Damage is dealt and, when the dart allows, heals the
 * user by the same amount. The target's AI is pointed at the user, and the dart's buff may be
 * applied. Nothing happens unless the target is an Actor, the user has a Player, and the item is
 * ItemDartData.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("0RPG_New")]
	[Tooltip("应用暗器结果.")]
	public class RPG_DartApply : FsmStateAction
	{
		[RequiredField]
		[UIHint(UIHint.Variable)]
		[Tooltip("物品")]
		public FsmObject item;

		[UIHint(UIHint.Variable)]
		[CheckForComponent(typeof(Actor))]
		[Tooltip("使用者")]
		public FsmGameObject user;

		[UIHint(UIHint.Variable)]
		[Tooltip("击中的目标")]
		public FsmObject target;

		public override void OnEnter()
		{
			Actor targetActor = target.Value as Actor;
			Player player = user.Value.GetComponent<Player>();
			ItemDartData dartItem = item.Value as ItemDartData;
		
			if (targetActor && player && dartItem)
			{
				if (dartItem.damageValue > 0)
				{
					targetActor.OnTrapDamage(new TrapDamageParam(AState.Empty, Vector3.zero, dartItem.damageValue, FFType.SmartMatch));
					// Writing the player into the target AI FSM's local "v_target" makes the
					// struck actor turn on whoever threw the dart.
					BaseFun.SetLocalGameObject(targetActor.aiFsm,"v_target",player.gameObject);
					if (dartItem.bReverseResume)
					{
						player.ResumeHp(dartItem.damageValue); //伤害暗器 可回血
					}
				}
				// A set buff is applied either on a rate roll out of 100 (rate 30 gives a 30% chance)
				// or on a luck check.
				if (dartItem.buff && (UnityEngine.Random.Range(0, 100) < dartItem.rate || BaseFun.CheckByLuck(player,targetActor)))
				{
					targetActor.m_Buffer.AddState(dartItem.buff,dartItem.duration);
				}
			}
			Finish ();
		}
	}
}
