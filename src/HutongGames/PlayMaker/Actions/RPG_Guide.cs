/*
 * Shows a guide panel. The prefab is instantiated under ResMgr.UIRoot, and its UIF_Guide receives
 * the keys, the interrInput flag and a callback that sends finishEvent and finishes. The created
 * object is kept in _go so OnExit can destroy it whenever the state is left. Before destroying it,
 * OnExit calls ResMgr.UI_Skill.Interr(KeyCode.None) when interrInput is set.
 */
using UnityEngine;
using System.Linq;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("指引.")]
	[ActionCategory("0RPG_New")]
    [ActionTarget(typeof(GameObject), "gameObject", true)]
    public class RPG_Guide : FsmStateAction
	{
        [Tooltip("指引面板预制.")]
        [CheckForComponent(typeof(UIF_Guide))]
        [RequiredField]
        public FsmGameObject prefab;
        [Tooltip("指引的键.")]
        public UIF_Guide.Key[] keys;
        [Tooltip("截断输入-机关操作时为了避免释放技能.")]
        public FsmBool interrInput;
        [Tooltip("完成事件.")]
        public FsmEvent finishEvent;

        GameObject _go;

        public override void OnEnter()
        {
            _go = ResMgr.CreateObject(ResMgr.UIRoot, prefab.Value);

            UIF_Guide guide = _go.GetComponent<UIF_Guide>();
            // A prefab without UIF_Guide sends finishEvent and finishes at once, yet the created
            // object stays until OnExit.
            if (guide)
            {
                // The action stays running until the guide invokes this callback.
                guide.GuideKeys(interrInput.Value, keys.ToList(), ()=> { Fsm.Event(finishEvent); Finish(); });
            }
            else
            {
                Fsm.Event(finishEvent);
                Finish();
            }
		}

        public override void OnExit()
        {
            if(_go)
            {
                if (interrInput.Value)
                {
                    ResMgr.UI_Skill.Interr(KeyCode.None);
                }
                Object.Destroy(_go);
            }
        }
    }
}
