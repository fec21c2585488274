// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with runtime and persistent (inspector-wired) listeners.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        [Serializable]
        class PersistentCall { public Object target; public string methodName; }

        List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        // Stand-in: what the inspector wires; calls target's public parameterless method by name on Invoke.
        public void AddPersistentListener(Object target, string methodName)
        {
            (m_PersistentCalls ??= new List<PersistentCall>()).Add(new PersistentCall { target = target, methodName = methodName });
        }

        protected void InvokePersistent()
        {
            if (m_PersistentCalls == null) return;
            foreach (var c in m_PersistentCalls.ToArray())
            {
                if (!c.target) continue;
                // Only public parameterless methods are resolved here, unlike Unity, whose
                // persistent listeners can also pass a fixed int, float, string, bool or object
                // argument or the event's own argument.
                var mi = c.target.GetType().GetMethod(c.methodName, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
                if (mi == null) Debug.LogError("UnityEvent: no public method " + c.methodName + " on " + c.target.GetType().Name);
                else ((Action)Delegate.CreateDelegate(typeof(Action), c.target, mi))();
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized, NoClone] List<UnityAction> m_Calls;
        List<UnityAction> calls { get { return m_Calls ??= new List<UnityAction>(); } }

        public void AddListener(UnityAction call) { calls.Add(call); }

        public void Invoke()
        {
            InvokePersistent();
            foreach (var c in calls.ToArray()) c();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized, NoClone] List<UnityAction<T0>> m_Calls;
        List<UnityAction<T0>> calls { get { return m_Calls ??= new List<UnityAction<T0>>(); } }

        public void AddListener(UnityAction<T0> call) { calls.Add(call); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent();
            foreach (var c in calls.ToArray()) c(arg0);
        }
    }
}
