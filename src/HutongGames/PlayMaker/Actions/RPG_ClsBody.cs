/*
 * Hides the dead actors carrying the given tag by deactivating them. For the "NPC" and "Monster"
 * tags, it first turns off the matching ResMgr AI flag. An empty tag does nothing except finish.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("0RPG_New")]
	[Tooltip("清空尸体")]
	public class RPG_ClsBody :FsmStateAction
	{
		[UIHint(UIHint.Tag)]
		[Tooltip("指定Tag")]
		public FsmString tag;

		public override void OnEnter()
		{
			if (!string.IsNullOrEmpty(tag.Value))
			{
				if (tag.Value == "NPC")
				{
					ResMgr.npcAI = false;
				}
				else if (tag.Value == "Monster")
				{
					ResMgr.monAI = false;
				}
				GameObject[] goArr = GameObject.FindGameObjectsWithTag(tag.Value);
				foreach (GameObject go in goArr)
				{
					ClsBody(go);
				}
			}
			Finish ();
		}

		private void ClsBody(GameObject go)
		{
			Actor actor = go.GetComponent<Actor>();
			// Only actors that are still active and enabled and report IsDead are hidden; living
			// or already hidden ones are skipped.
			if (actor && actor.isActiveAndEnabled && actor.IsDead())
			{
				actor.gameObject.SetActive(false);
			}
		}
	}
}
