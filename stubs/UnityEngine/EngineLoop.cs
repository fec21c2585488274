// Stand-in for Unity's player loop: the frame driver, Time, lifecycle messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        // Runs one frame: scene load, Start, Update, physics, coroutines, LateUpdate, layout, OnGUI, destroys.
        public static void Frame(float dt = 1f / 30f)
        {
            Time.Advance(dt);
            Input.NextFrame();
            SceneManager.LoadPending();
            foreach (var c in Components())
            {
                if (c.m_Started || !c.m_Awoken || !Runs(c)) continue;
                c.m_Started = true;
                if (Life.Call(c, "Start") is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            Tick("Update");
            // Physics steps once a frame by the scaled delta, and no FixedUpdate is sent. Unity
            // runs FixedUpdate and physics on a fixed timestep, zero or more times per frame.
            Physics.Simulate(Time.deltaTime);
            Coroutine.RunAll();
            Tick("LateUpdate");
            UI.LayoutRebuilder.RebuildPending();
            // OnGUI is called once a frame in this stub. Unity may call it several times a frame,
            // once per GUI event.
            Tick("OnGUI");
            Object.FlushDestroys();
            GameObject.s_Scene.RemoveAll(g => g.destroyed);
        }

        // Destroys every object and clears time, input, resources, prefs and the scene state.
        public static void Reset()
        {
            foreach (var go in GameObject.s_Scene.ToArray())
                if (!go.destroyed && go.transform.parent == null) go.Kill();
            GameObject.s_Scene.Clear();
            Object.pendingDestroy.Clear();
            Object.timedDestroy.Clear();
            Coroutine.s_All.Clear();
            Resources.s_Cache.Clear();
            Input.Reset();
            Time.Reset();
            PlayerPrefs.s_Data = null;
            SceneManager.Reset();
            UI.LayoutRebuilder.Reset();
            Application.quitRequested = false;
        }

        static List<Component> Components()
        {
            var list = new List<Component>();
            foreach (var go in GameObject.s_Scene.ToArray())
                if (!go.destroyed && go.activeInHierarchy) list.AddRange(go.m_Comps);
            return list;
        }

        static bool Runs(Component c)
        {
            return !c.destroyed && c.IsOn && c.m_GO.activeInHierarchy;
        }

        static void Tick(string message)
        {
            foreach (var c in Components())
            {
                if (!c.m_Started || !Runs(c)) continue;
                var m = Life.Find(c.GetType(), message);
                if (m != null) Life.Invoke(m, c, null);
            }
        }
    }

    // Finds and calls lifecycle messages by name: any access, declared on the type or a base class.
    internal static class Life
    {
        static readonly Dictionary<(Type, string), MethodInfo> s_Cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (s_Cache.TryGetValue((type, name), out var found)) return found;
            MethodInfo m = null;
            for (var t = type; t != null && m == null && t != typeof(Object); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return s_Cache[(type, name)] = m;
        }

        internal static object Call(Object target, string name)
        {
            var m = Find(target.GetType(), name);
            return m == null ? null : Invoke(m, target, null);
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }
    }

    public static class Time
    {
        internal static double s_Time, s_Unscaled;
        static float s_Scale = 1f;

        public static float deltaTime { get; private set; }
        public static float time { get { return (float)s_Time; } }
        /// <summary>
        /// Advances only by the dt passed to Frame, unscaled. In Unity it follows wall-clock time.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)s_Unscaled; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get { return s_Scale; } set { s_Scale = Math.Max(0f, value); } }

        internal static void Advance(float dt)
        {
            deltaTime = dt * s_Scale;
            s_Time += deltaTime;
            s_Unscaled += dt;
            frameCount++;
        }

        internal static void Reset()
        {
            s_Time = s_Unscaled = 0;
            deltaTime = 0;
            frameCount = 0;
            s_Scale = 1f;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Derives from YieldInstruction in this stub. In Unity it derives from CustomYieldInstruction.
    /// </summary>
    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    /// <summary>
    /// Does not implement IEnumerator in this stub, unlike Unity's CustomYieldInstruction.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> s_All = new List<Coroutine>();
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal double until;
        internal int stepFrame;
        internal bool done;

        internal Coroutine() { }

        internal static void StopAll(Component owner)
        {
            foreach (var c in s_All) if ((object)c.owner == owner) c.done = true;
        }

        // Runs the routine to its next yield and records what it waits for.
        internal void Step()
        {
            try
            {
                if (!routine.MoveNext()) { done = true; return; }
            }
            catch (Exception e) { Debug.LogException(e); done = true; return; }
            stepFrame = Time.frameCount;
            wait = routine.Current;
            if (wait is WaitForSeconds ws) until = Time.s_Time + ws.seconds;
            else if (wait is WaitForSecondsRealtime wr) until = Time.s_Unscaled + wr.seconds;
            else if (wait is IEnumerator nested) wait = owner.StartCoroutine(nested);
        }

        bool Ready()
        {
            if (wait is Coroutine c) return c.done;
            if (wait is WaitForSeconds) return Time.s_Time >= until - 1e-6;
            if (wait is WaitForSecondsRealtime) return Time.s_Unscaled >= until - 1e-6;
            if (wait is CustomYieldInstruction y)
            {
                try { return !y.keepWaiting; }
                catch (Exception e) { Debug.LogException(e); done = true; return false; }
            }
            return true;
        }

        internal static void RunAll()
        {
            foreach (var c in s_All.ToArray())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (c.stepFrame < Time.frameCount && c.Ready() && !c.done) c.Step();
            }
            s_All.RemoveAll(c => c.done);
        }
    }
}
