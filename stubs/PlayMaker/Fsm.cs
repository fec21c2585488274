// Stand-in for PlayMaker's runtime: Fsm, FsmState, transitions, FsmStateAction, FsmEvent, ActionHelpers.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FsmTransition
    {
        public string @event;
        public string toState;
    }

    [Serializable]
    public class Fsm
    {
        public string name = "FSM";
        public string startState;
        public FsmState[] states = new FsmState[0];
        public FsmTransition[] globalTransitions = new FsmTransition[0];
        public FsmVariables variables = new FsmVariables();

        [NoClone] PlayMakerFSM owner;
        [NoClone] FsmState active, pending;
        [NoClone] bool started, busy;
        [NoClone] internal bool hasPending;

        public string Name { get { return name; } }
        public MonoBehaviour Owner { get { return owner; } }
        public GameObject GameObject { get { return owner ? owner.gameObject : null; } }
        public FsmVariables Variables { get { return variables; } }
        public string ActiveStateName { get { return active != null ? active.name : ""; } }

        FsmState GetState(string stateName)
        {
            foreach (var s in states) if (s.name == stateName) return s;
            return null;
        }

        public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
        {
            if (ownerDefault == null) return null;
            if (ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner) return GameObject;
            return ownerDefault.GameObject != null ? ownerDefault.GameObject.Value : null;
        }

        // Takes the active state's transition for the event, else a global one; no transition, no change.
        public void Event(FsmEvent fsmEvent) { if (fsmEvent != null) Event(fsmEvent.Name); }

        internal void Event(string eventName)
        {
            if (string.IsNullOrEmpty(eventName) || !owner || !owner.isActiveAndEnabled) return;
            Start(owner);
            if (hasPending) return;
            var t = Find(active != null ? active.transitions : null, eventName) ?? Find(globalTransitions, eventName);
            if (t == null) return;
            var next = GetState(t.toState);
            if (next == null) Debug.LogError("FSM " + name + ": no state '" + t.toState + "'");
            Go(next);
        }

        static FsmTransition Find(FsmTransition[] list, string eventName)
        {
            if (list != null) foreach (var t in list) if (t != null && t.@event == eventName) return t;
            return null;
        }

        // Binds the owner and every action's variable uses; clears the run state.
        internal void Init(PlayMakerFSM o)
        {
            owner = o;
            active = pending = null;
            started = busy = hasPending = false;
            if (variables == null) variables = new FsmVariables();
            if (states == null) states = new FsmState[0];
            foreach (var s in states)
            {
                s.actions = s.actions == null ? new FsmStateAction[0] : Array.FindAll(s.actions, a => a != null);
                foreach (var a in s.actions) { a.fsm = this; Bind(a); }
            }
        }

        internal void Start(PlayMakerFSM o)
        {
            if (started) return;
            Init(o);
            started = true;
            Go(GetState(startState) ?? (states.Length > 0 ? states[0] : null));
        }

        internal void Stop()
        {
            if (active != null && !busy) active.Exit();
            active = null;
            started = false;
        }

        internal void Update()
        {
            if (active == null || busy) return;
            FsmState next = null;
            bool go = false;
            busy = true;
            try { active.Update(this); go = hasPending; next = pending; }
            finally { busy = hasPending = false; }
            if (go) Go(next);
        }

        // Leaves the active state and enters the next; transitions raised meanwhile are queued, the first wins.
        void Go(FsmState next)
        {
            pending = next;
            hasPending = true;
            if (busy) return;
            busy = true;
            try
            {
                for (int n = 0; hasPending; n++)
                {
                    if (n == 1000) { Debug.LogError("FSM " + name + ": transition loop at " + ActiveStateName); break; }
                    var s = pending;
                    if (active != null) active.Exit();
                    hasPending = false;
                    active = s;
                    if (s != null) s.Enter(this);
                }
            }
            finally { busy = hasPending = false; }
        }

        void Bind(object target)
        {
            for (var t = target.GetType(); t != null && t != typeof(FsmStateAction); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var ft = f.FieldType;
                    var v = f.GetValue(target);
                    if (typeof(NamedVariable).IsAssignableFrom(ft)) f.SetValue(target, BindVar((NamedVariable)v, ft));
                    else if (ft.IsArray && typeof(NamedVariable).IsAssignableFrom(ft.GetElementType()) && v != null)
                    {
                        var arr = (Array)v;
                        for (int i = 0; i < arr.Length; i++) arr.SetValue(BindVar((NamedVariable)arr.GetValue(i), ft.GetElementType()), i);
                    }
                    else if (ft == typeof(FsmOwnerDefault))
                    {
                        var d = (FsmOwnerDefault)v ?? new FsmOwnerDefault();
                        d.GameObject = (FsmGameObject)BindVar(d.GameObject, typeof(FsmGameObject));
                        f.SetValue(target, d);
                    }
                    else if (ft == typeof(FunctionCall) && v != null) Bind(v);
                    else if (ft == typeof(FsmVar))
                    {
                        var d = (FsmVar)v ?? new FsmVar();
                        if (!string.IsNullOrEmpty(d.variableName))
                            d.namedVar = variables.Find(d.variableName, null, false) ?? FsmVariables.GlobalVariables.Find(d.variableName, null, false);
                        f.SetValue(target, d);
                    }
                }
        }

        NamedVariable BindVar(NamedVariable v, System.Type type)
        {
            if (v == null) return (NamedVariable)Activator.CreateInstance(type);
            if (!v.UsesVariable) return v;
            return variables.Find(v.Name, type, false) ?? FsmVariables.GlobalVariables.Find(v.Name, type, false)
                ?? variables.Find(v.Name, type, true);
        }
    }

    [Serializable]
    public class FsmState
    {
        public string name;
        public FsmStateAction[] actions = new FsmStateAction[0];
        public FsmTransition[] transitions = new FsmTransition[0];

        [NoClone] int entered;

        internal void Enter(Fsm fsm)
        {
            foreach (var a in actions) a.finished = false;
            for (entered = 0; entered < actions.Length;)
            {
                actions[entered++].OnEnter();
                if (fsm.hasPending) return;
            }
            CheckFinished(fsm);
        }

        internal void Update(Fsm fsm)
        {
            foreach (var a in actions)
            {
                if (a.finished) continue;
                a.OnUpdate();
                if (fsm.hasPending) return;
            }
            CheckFinished(fsm);
        }

        void CheckFinished(Fsm fsm)
        {
            foreach (var a in actions) if (!a.finished) return;
            fsm.Event(FsmEvent.FinishedName);
        }

        internal void Exit()
        {
            int n = entered;
            entered = 0;
            for (int i = 0; i < n; i++) actions[i].OnExit();
        }
    }

    [Serializable]
    public abstract class FsmStateAction
    {
        [NoClone] internal Fsm fsm;
        [NoClone] internal bool finished;

        public Fsm Fsm { get { return fsm; } }
        public GameObject Owner { get { return fsm != null ? fsm.GameObject : null; } }
        // As the editor does for a new action; data then overrides these defaults.
        protected FsmStateAction() { Reset(); }

        public virtual void Reset() { }
        public virtual void OnEnter() { }
        public virtual void OnUpdate() { }
        /// <summary>
        /// Only enter, update and exit run in this stub. PlayMaker's actions can also receive
        /// OnFixedUpdate and OnLateUpdate.
        /// </summary>
        public virtual void OnExit() { }

        public void Finish() { finished = true; }

        public Coroutine StartCoroutine(IEnumerator routine) { return fsm.Owner.StartCoroutine(routine); }
        public void StopCoroutine(Coroutine routine) { fsm.Owner.StopCoroutine(routine); }
    }

    [Serializable]
    public class FsmEvent
    {
        internal const string FinishedName = "FINISHED";
        public string name;

        public FsmEvent() { }
        public FsmEvent(string name) { this.name = name; }

        public string Name { get { return name; } }

        public static implicit operator FsmEvent(string name) { return name == null ? null : new FsmEvent(name); }
    }

    public enum LogLevel { Info, Warning, Error }

    public static class ActionHelpers
    {
        public static void DebugLog(Fsm fsm, LogLevel logLevel, string text, bool sendToUnityLog = false)
        {
            if (!sendToUnityLog) return;
            text = (fsm != null ? fsm.Name + ": " : "") + text;
            if (logLevel == LogLevel.Error) Debug.LogError(text);
            else if (logLevel == LogLevel.Warning) Debug.LogWarning(text);
            else Debug.Log(text);
        }
    }
}
