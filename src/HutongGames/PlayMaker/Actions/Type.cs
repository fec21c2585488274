/*
 * Declares three enums in the PlayMaker actions namespace; only InteEvent assigns explicit values.
 */
using System;
using HutongGames.PlayMaker;
using LitJson;
using UnityEngine;
using UnityEngine.UI;


namespace HutongGames.PlayMaker.Actions
{
	public enum InteSkillType
	{
		pugong,
		pugong2,
		pugong3,
		pugong4,
		skill1,
		skill2,
		skill3,
		skillxp
	}
	public enum Type
	{
		生命比,
		等级,
		XP值,
		怪物类型
	}

	public enum InteEvent
	{
		无 = 0,
		吃药 = 90,
		吃解药 = 92,
		室内 = 91,
		夜晚 = 100,
		/// <summary>
		/// Follows 夜晚, so it is 101.
		/// </summary>
		下雨,
		禁止存档 = -1,
		/// <summary>
		/// Alias with value 0, same as 无.
		/// </summary>
		NONE = 无
	}
}
