// Stand-in for UnityEngine's GameObject: components, activation, tags, lookups and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // Live scene objects in creation order (destroyed ones are dropped at the end of a frame).
        internal static readonly List<GameObject> s_Scene = new List<GameObject>();

        [NoClone] internal List<Component> m_Comps = new List<Component>();
        [NoClone] internal Transform m_Transform;
        [NoClone] internal bool m_Asset;
        [NoClone] internal bool m_Keep;
        internal bool m_Active = true;
        string m_Tag = "Untagged";

        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponent(t);
        }

        // An asset object (prefab part) is not in the scene and gets no lifecycle.
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_Asset = asset;
            m_Transform = new Transform();
            m_Transform.m_GO = this;
            m_Comps.Add(m_Transform);
            if (!asset) s_Scene.Add(this);
        }

        public Transform transform { get { return m_Transform; } }
        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy
        {
            get { for (var t = m_Transform; t != null; t = t.m_Parent) if (!t.m_GO.m_Active) return false; return true; }
        }
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws for a tag that
        /// is not defined in the project.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value; } }
        /// <summary>
        /// Any int is stored as the layer in this stub, unlike Unity, which logs an error for a
        /// value outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool CompareTag(string tag) { return m_Tag == tag; }

        internal bool Live { get { return !m_Asset && !destroyed; } }

        public void SetActive(bool value)
        {
            // A destroyed object returns silently here, unlike Unity, which throws a
            // MissingReferenceException when a destroyed GameObject is used.
            if (m_Active == value || destroyed) return;
            bool was = activeInHierarchy;
            m_Active = value;
            if (!Live) return;
            bool now = activeInHierarchy;
            if (now && !was) Activated();
            else if (was && !now) Deactivated();
        }

        // Awake/OnEnable for the parts of this subtree that are now active.
        internal void Activated()
        {
            foreach (var c in m_Comps.ToArray())
            {
                if (destroyed || !activeInHierarchy) return;
                c.Wake();
            }
            foreach (var ch in m_Transform.Children.ToArray())
                if (ch.m_GO.m_Active && activeInHierarchy) ch.m_GO.Activated();
        }

        internal void Deactivated()
        {
            foreach (var c in m_Comps.ToArray()) c.Sleep();
            foreach (var ch in m_Transform.Children.ToArray())
                if (ch.m_GO.m_Active) ch.m_GO.Deactivated();
        }

        internal override void Kill()
        {
            if (destroyed) return;
            if (Live && activeInHierarchy) Deactivated();
            CallDestroy();
            var p = m_Transform.m_Parent;
            if (p != null) { p.Children.Remove(m_Transform); m_Transform.m_Parent = null; }
        }

        void CallDestroy()
        {
            foreach (var c in m_Comps.ToArray())
            {
                if (c.m_Awoken) { c.m_Awoken = false; Life.Call(c, "OnDestroy"); }
                c.destroyed = true;
            }
            destroyed = true;
            foreach (var ch in m_Transform.Children.ToArray()) ch.m_GO.CallDestroy();
        }

        public T AddComponent<T>() { return (T)(object)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
                return type == typeof(RectTransform) ? MakeRect() : m_Transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.m_Type0 != null && !rc.m_Type0.IsAbstract && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            var c = AddRaw(type);
            if (Live && activeInHierarchy) c.Wake();
            return c;
        }

        internal Component AddRaw(Type type)
        {
            var c = (Component)Cloner.New(type);
            c.m_GO = this;
            m_Comps.Add(c);
            return c;
        }

        // Swaps the plain Transform for a RectTransform, keeping pose, parent, children and sibling place.
        internal RectTransform MakeRect()
        {
            var old = m_Transform;
            if (old is RectTransform r) return r;
            var rt = new RectTransform { m_GO = this, m_Parent = old.m_Parent, m_LocalPosition = old.m_LocalPosition, m_LocalRotation = old.m_LocalRotation, m_LocalScale = old.m_LocalScale };
            rt.m_Children = old.m_Children;
            foreach (var ch in rt.Children) ch.m_Parent = rt;
            if (old.m_Parent != null) old.m_Parent.Children[old.m_Parent.Children.IndexOf(old)] = rt;
            m_Comps[0] = rt;
            m_Transform = rt;
            old.destroyed = true;
            return rt;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Comps) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_Comps) if (c is T t) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_Comps) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool inactive, List<T> list)
        {
            if (!inactive && !go.activeInHierarchy) return;
            foreach (var c in go.m_Comps) if (c is T t) list.Add(t);
            foreach (var ch in go.m_Transform.Children) Collect(ch.m_GO, inactive, list);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GO.activeInHierarchy) continue;
                var c = t.m_GO.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        // "name" anywhere, "A/B" by path suffix, "/A/B" from a root; active scene objects only.
        public static GameObject Find(string name)
        {
            var parts = name.Trim('/').Split('/');
            foreach (var go in s_Scene.ToArray())
            {
                if (go.destroyed || go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
                var t = go.m_Transform;
                int i = parts.Length - 2;
                for (; i >= 0; i--) { t = t.m_Parent; if (t == null || t.name != parts[i]) break; }
                if (i < 0 && (!name.StartsWith("/") || t.m_Parent == null)) return go;
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (var go in s_Scene.ToArray())
                if (!go.destroyed && go.m_Tag == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Check(Deliver(this, methodName, value), methodName, options);
        }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool got = false;
            for (var t = m_Transform; t != null; t = t.m_Parent) got |= Deliver(t.m_GO, methodName, value);
            Check(got, methodName, options);
        }

        void Check(bool got, string methodName, SendMessageOptions options)
        {
            if (!got && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
        }

        static readonly Dictionary<(Type, string), MethodInfo[]> s_Msg = new Dictionary<(Type, string), MethodInfo[]>();

        // Calls the named method (any access, base classes too) on every MonoBehaviour of an active object.
        static bool Deliver(GameObject go, string methodName, object value)
        {
            if (go.destroyed || !go.activeInHierarchy) return false;
            bool got = false;
            foreach (var c in go.m_Comps.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                MethodInfo pick = null;
                foreach (var m in Methods(c.GetType(), methodName))
                {
                    var ps = m.GetParameters();
                    if (ps.Length == 1 && !(value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) continue;
                    if (pick == null) pick = m;
                    if ((ps.Length == 1) == (value != null)) { pick = m; break; }
                }
                if (pick == null) continue;
                got = true;
                Life.Invoke(pick, c, pick.GetParameters().Length == 0 ? null : new[] { value });
            }
            return got;
        }

        static MethodInfo[] Methods(Type type, string name)
        {
            if (s_Msg.TryGetValue((type, name), out var ms)) return ms;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethod && m.GetParameters().Length <= 1) list.Add(m);
            return s_Msg[(type, name)] = list.ToArray();
        }
    }
}
