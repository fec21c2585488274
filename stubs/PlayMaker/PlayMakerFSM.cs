// Stand-in for PlayMaker's PlayMakerFSM component and PlayMakerGlobals asset: runs one Fsm, ticked by the frame loop.
// JSON form of an FSM inside a prefab (the fields of the "fsm" field; see Fsm, FsmState, FsmVariables):
//   {"type": "PlayMakerFSM", "fields": {"fsm": {
//     "name": "PlayerAI", "startState": "Idle",
//     "variables": {"floatVariables": [{"name": "v_WalkSpeed", "value": 2}],
//                   "gameObjectVariables": [{"name": "v_target"}], "objectVariables": [{"name": "v_Item"}]},
//     "globalTransitions": [{"event": "PLAYER_ONHIT", "toState": "Hit"}],
//     "states": [
//       {"name": "Idle", "transitions": [{"event": "FINISHED", "toState": "Walk"}],
//        "actions": [{"type": "RPG_EventSet", "fields": {"funEventID": "夜晚", "setToMemory": true}}]},
//       {"name": "Walk", "actions": [{"type": "RPG_MoveTo", "fields": {
//          "gameObject": {"ownerOption": "SpecifyGameObject", "gameObject": {"name": "v_target"}},
//          "alongPathObject": {"value": {"ref": "Path"}}, "duration": 3, "finishEvent": "ARRIVED"}}]}]}}}
// Variable kinds: float, int, bool, string, gameObject, object, vector3, color, material (arrays "<kind>Variables").
// Action fields: FsmFloat/FsmInt/FsmBool/FsmString/FsmColor as a plain value; any Fsm* as {"value": ...} or as a
// variable use {"name": "v_x"} (a named one is a use); FsmEvent as its name; FsmVar as {"variableName": "v_x"}.
// On Awake (again on Start) every variable use binds to the FSM's variable of that name, else to a global
// one, else a new local. Globals: Resources "PlayMakerGlobals.asset" {"type": "PlayMakerGlobals",
// "fields": {"variables": {...}}}, if present; GetFsm* on GlobalVariables creates missing ones.
// The start state is entered at Start (or by the first event sent before it); unset startState = first state.
// As PlayMaker's default "reset on disable": disabled, it leaves its state, and enabled again it starts over.
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
    public Fsm fsm = new Fsm();

    public string FsmName { get { return fsm.Name; } }
    public FsmVariables FsmVariables { get { return fsm.Variables; } }
    public string ActiveStateName { get { return fsm.ActiveStateName; } }

    public void SendEvent(string eventName) { fsm.Event(eventName); }

    void Awake() { fsm.Init(this); }
    void Start() { fsm.Start(this); }
    void Update() { fsm.Start(this); fsm.Update(); }
    void OnDisable() { fsm.Stop(); }
}

public class PlayMakerGlobals : ScriptableObject
{
    public FsmVariables variables = new FsmVariables();
}
