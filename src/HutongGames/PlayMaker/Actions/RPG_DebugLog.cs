/*
 * Writes outVar's value as text to the PlayMaker log at the chosen level, and also to the Unity
 * log when the inherited sendToUnityLog is set. It does nothing when the variable is unset.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("0RPG_New")]
	[Tooltip("Sends a log message to the PlayMaker Log Window.")]
	public class RPG_DebugLog : BaseLogAction
	{
		[Tooltip("Info, Warning, or Error.")]
		public LogLevel logLevel;
		
		[Tooltip("Text to send to the log.")]
		public FsmVar outVar;
		
		public override void OnEnter()
		{
			if (!outVar.IsNone)
			{
				ActionHelpers.DebugLog(Fsm, logLevel, outVar.ToString(), sendToUnityLog);
			}
			Finish();
		}
	}
}
