// Stand-in for UnityEngine's Object: names, ids, fake null, deferred destroy, Instantiate, scene lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Marks core bookkeeping fields that Instantiate must not copy.
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class NoCloneAttribute : Attribute { }

    public class Object
    {
        static int s_nextId;
        [NoClone] int m_Id;
        [NoClone] internal bool destroyed;
        string m_Name = "";

        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<KeyValuePair<Object, double>> timedDestroy = new List<KeyValuePair<Object, double>>();

        public string name
        {
            get { var c = this as Component; return c != null && c.m_GO != null ? c.m_GO.m_Name : m_Name; }
            set { var c = this as Component; if (c != null && c.m_GO != null) c.m_GO.m_Name = value; else m_Name = value; }
        }

        /// <summary>
        /// Ids are handed out here on first request and count up from 1, so they follow the order
        /// of first use; Unity assigns an instance id when the object is created.
        /// </summary>
        public int GetInstanceID() { if (m_Id == 0) m_Id = ++s_nextId; return m_Id; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

        public static implicit operator bool(Object o) { return Alive(o); }

        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == (object)b) return true;
            if ((object)b == null) return !Alive(a);
            if ((object)a == null) return !Alive(b);
            return false;
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        // Immediate destruction; GameObject and Component add their lifecycle.
        internal virtual void Kill() { destroyed = true; }

        public static void Destroy(Object obj)
        {
            if (Alive(obj) && !IsAsset(obj) && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static bool IsAsset(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.m_GO;
            if (go == null || !go.m_Asset) return false;
            Debug.LogError("Destroying assets is not permitted to avoid data loss (" + obj.name + ")");
            return true;
        }

        public static void Destroy(Object obj, float t)
        {
            if (t <= 0) Destroy(obj);
            else if (Alive(obj)) timedDestroy.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t));
        }

        public static void DestroyImmediate(Object obj) { if (Alive(obj) && !IsAsset(obj)) obj.Kill(); }

        /// <summary>
        /// A target that is not a root marks its whole root hierarchy here, whereas Unity's
        /// DontDestroyOnLoad works only on root GameObjects (or components on them) and logs a
        /// warning for any other.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_Keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            return (T)Cloner.Instantiate(original);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var go in GameObject.s_Scene.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (go is T g) list.Add(g);
                foreach (var c in go.m_Comps) if (c is T t) list.Add(t);
            }
            return list.ToArray();
        }

        // End-of-frame destroys: the timed ones that are due, then the deferred ones.
        internal static void FlushDestroys()
        {
            for (int i = timedDestroy.Count - 1; i >= 0; i--)
                if (timedDestroy[i].Value <= Time.s_Time + 1e-6) { Destroy(timedDestroy[i].Key); timedDestroy.RemoveAt(i); }
            while (pendingDestroy.Count > 0)
            {
                var batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in batch) if (Alive(o)) o.Kill();
            }
        }
    }
}
