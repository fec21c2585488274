/*
 * Finds objects with the given tag inside a cone in front of the caster or owner and applies a
 * skill hit to each one. It can run once or every frame. The skill is the given SkillNode or the
 * caster's current skill, or the next one in either chain. hitEvent is sent once for each object
 * inside the cone.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("1RPG_Action")]
	[Tooltip("对指定范围内的对象使用技能伤害。")]
	public class RPG_DetectDamage : FsmStateAction
	{
		[UIHint(UIHint.Variable)]
		public FsmGameObject caster;

		[Tooltip("使用自身的位置进行检测")]
		public bool useSelfTransform;

		[Tooltip("忽略状态")]
		public bool ignoreAState;
		
		[Tooltip("Filter by Tag.")]
		[UIHint(UIHint.Tag)]
		public FsmString collideTag;

		[UIHint(UIHint.Variable)]
		[CheckForComponent(typeof(SkillNode))]
		public FsmObject skill;

		public enum ActiveSkill
		{
			self,
			next,
		}
		[Tooltip("激活的技能类型.")]
		public ActiveSkill activeSkill;

		[Tooltip("击中事件.")]
		public FsmEvent hitEvent;

		[Tooltip("半径")]
		public FsmFloat radius = 2;

		[Tooltip("面前范围[0~180°]")]
		public FsmFloat angle = 30;

		[Tooltip("每帧检测.")]
		public bool everyFrame = true;

		private Actor _caster;
		private Transform _bulletTr;
		/// <summary>
		/// Angle 30 gives a cosine of about 0.866, so the cone spans 30° on each side of forward,
		/// 60° in total.
		/// </summary>
		private float _angleCos;

		public override void Reset()
		{
			collideTag = "Untagged";
			_caster = null;
		}

		public override void OnEnter()
		{
			_angleCos = Mathf.Cos(Mathf.Deg2Rad * angle.Value);
			if (caster.Value)
			{
				_caster = caster.Value.GetComponent<Actor>();
			}
			else
			{
				// Without an explicit caster, the Actor is searched for on the owner and its
				// parents.
				_caster = Owner.GetComponentInParent<Actor>();
			}

			if (useSelfTransform)
			{
				_bulletTr = Owner.transform;
			}
			else
			{
				_bulletTr = _caster.myTr;
			}

			Detect();

			if (!everyFrame)
			{
				Finish();
			}
		}
		
		public override void OnUpdate()
		{
			Detect();
		}

		void Detect()
		{
			// Detection runs only while ResMgr.manulCtrl is set and a detection transform exists.
			if (ResMgr.manulCtrl && _bulletTr)
			{
				GameObject[] goArr = GameObject.FindGameObjectsWithTag(collideTag.Value);
				SkillNode node = skill.Value as SkillNode;
				foreach (GameObject go in goArr)
				{
					if (null == go.transform)
					{
						continue;
					}
					Vector3 v3Detect = go.transform.position - _bulletTr.position;
					// This local holds the cosine between forward and the direction to the object,
					// not an angle in degrees.
					float angle = Vector3.Dot (_bulletTr.forward, v3Detect.normalized);
					// Comparing squared lengths avoids a square root; a radius of 2 accepts
					// objects less than 2 units away, a squared distance under 4.
					if (v3Detect.sqrMagnitude < radius.Value * radius.Value && angle > _angleCos)
					{
						if (activeSkill == ActiveSkill.self)
						{
							if (node)
							{
								node.HitOther(_caster.gameObject,go);
							}
							else
							{
								if (_caster.curSkill)
								{
									// With ignoreAState, the skill hits directly; otherwise the
									// hit goes through the caster's OnHitSomeOne.
									if (ignoreAState)
									{
										_caster.curSkill.HitOther(_caster.gameObject, go);
									}
									else
									{
										_caster.OnHitSomeOne (go);
									}
								}
							}
						}
						else
						{
							if (node)
							{
								if (node.m_Next)
								{
									node.m_Next.HitOther(_caster.gameObject,go);
								}
							}else
							{
								// Falling back to the caster's current skill, the next skill is
								// used only when ignoreAState is set.
								if (_caster.curSkill && ignoreAState && _caster.curSkill.m_Next)
								{
									_caster.curSkill.m_Next.HitOther(_caster.gameObject, go);
								}
							}
						}

						// The event is sent for each object in range, even when no skill was found
						// to apply.
						Fsm.Event(hitEvent);
					}
				}
			}
		}
	}
}
