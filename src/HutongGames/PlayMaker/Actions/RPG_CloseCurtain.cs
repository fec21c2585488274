/*
 * Fades the shared curtain from fromColor to transparent over duration seconds. It is first placed
 * either below other UI or on top of everything. With isFinishImm set, the action finishes at
 * once; otherwise it finishes from the fade's completion callback.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("0RPG_New")]
	[Tooltip("幕布")]
	public class RPG_CloseCurtain : FsmStateAction
	{
		[Tooltip("源色.")]
		[RequiredField]
		public FsmColor fromColor = Color.black;

		[Tooltip("时间.")]
		[RequiredField]
		public FsmFloat duration = 0.618f;

		[Tooltip("是否立即完成")]
		public FsmBool isFinishImm = true;

		public enum Type
		{
			仅覆盖场景,
			覆盖全部
		}
		[Tooltip("方式.")]
		public Type overType;
		
		public override void OnEnter()
		{
			if (overType == Type.仅覆盖场景)
			{
				ResMgr.UI_Cartain.PressBottom();
			}
			else
			{
				ResMgr.UI_Cartain.BringTop();
			}
			if (isFinishImm.Value)
			{
				ResMgr.UI_Cartain.FadeOut(duration.Value, fromColor.Value,Color.clear, null);
				Finish();
			}
			else
			{
				// The state stays on this action until the fade reports completion.
				ResMgr.UI_Cartain.FadeOut(duration.Value, fromColor.Value, Color.clear, delegate()
				{
					Finish ();
				});
			}
		}
	}
}
