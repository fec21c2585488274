// Stand-in for a few of PlayMaker's standard actions that the game's FSM content uses (SendMessage,
// DestroySelf, Wait), with their editor field names; FunctionCall as PlayMaker's SendMessage holds it.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    // The method and its one optional argument: ParameterType "None", "GameObject", "string", or "Enum"
    // (the value named by StringParameter in the enum type named by EnumType).
    [Serializable]
    public class FunctionCall
    {
        public string FunctionName = "";
        public string ParameterType = "None";
        public FsmGameObject GameObjectParameter = new FsmGameObject();
        public FsmString StringParameter = new FsmString();
        public string EnumType = "";
    }
}

namespace HutongGames.PlayMaker.Actions
{
    public class SendMessage : FsmStateAction
    {
        public FsmOwnerDefault gameObject;
        public SendMessageOptions options = SendMessageOptions.DontRequireReceiver;
        public FunctionCall functionCall = new FunctionCall();

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go)
            {
                object v = null;
                switch (functionCall.ParameterType)
                {
                    case "GameObject": v = functionCall.GameObjectParameter.Value; break;
                    case "string": v = functionCall.StringParameter.Value; break;
                    case "Enum":
                        foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                        {
                            Type t = a.GetType(functionCall.EnumType);
                            if (t != null && t.IsEnum) { v = Enum.Parse(t, functionCall.StringParameter.Value); break; }
                        }
                        break;
                }
                go.SendMessage(functionCall.FunctionName, v, options);
            }
            Finish();
        }
    }

    public class DestroySelf : FsmStateAction
    {
        public override void OnEnter()
        {
            if (Owner)
                UnityEngine.Object.Destroy(Owner);
            Finish();
        }
    }

    public class Wait : FsmStateAction
    {
        public FsmFloat time = 1f;
        public FsmEvent finishEvent;
        public bool realTime;

        float _start;

        public override void OnEnter()
        {
            _start = realTime ? Time.realtimeSinceStartup : Time.time;
            if (time.Value <= 0) { Fsm.Event(finishEvent); Finish(); }
        }

        public override void OnUpdate()
        {
            if ((realTime ? Time.realtimeSinceStartup : Time.time) - _start >= time.Value)
            {
                Finish();
                Fsm.Event(finishEvent);
            }
        }
    }
}
