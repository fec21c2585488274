// Stand-in for UnityEngine's Component, Behaviour, MonoBehaviour, ScriptableObject and TextAsset.
using System.Collections;
using System.Text;

namespace UnityEngine
{
    public class Component : Object
    {
        [NoClone] internal GameObject m_GO;
        [NoClone] internal bool m_Awoken, m_Started, m_EnabledOn;

        public GameObject gameObject { get { return m_GO; } }
        public Transform transform { get { return m_GO?.m_Transform; } }
        public string tag { get { return m_GO.tag; } set { m_GO.tag = value; } }
        public bool CompareTag(string tag) { return m_GO.CompareTag(tag); }

        internal virtual bool IsOn { get { return true; } }

        // Awake once, then OnEnable when the component is on and its object active.
        internal void Wake()
        {
            if (destroyed) return;
            if (!m_Awoken) { m_Awoken = true; Life.Call(this, "Awake"); }
            if (!destroyed && IsOn && !m_EnabledOn && m_GO.activeInHierarchy) { m_EnabledOn = true; Life.Call(this, "OnEnable"); }
        }

        internal void Sleep()
        {
            if (m_EnabledOn) { m_EnabledOn = false; Life.Call(this, "OnDisable"); }
            Coroutine.StopAll(this);
        }

        internal override void Kill()
        {
            if (destroyed) return;
            if (this is Transform) { Debug.LogError("Can't destroy Transform component of " + name); return; }
            Sleep();
            if (m_Awoken) { m_Awoken = false; Life.Call(this, "OnDestroy"); }
            destroyed = true;
            m_GO.m_Comps.Remove(this);
        }

        public T GetComponent<T>() { return m_GO.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_GO.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_GO.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GO.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_GO.GetComponentInParent<T>(); }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_GO.SendMessageUpwards(methodName, value, options); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { m_GO.SendMessageUpwards(methodName, null, options); }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;

        internal override bool IsOn { get { return m_Enabled; } }

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_GO == null || !m_GO.Live || !m_Awoken) return;
                if (value) Wake();
                else if (m_EnabledOn) { m_EnabledOn = false; Life.Call(this, "OnDisable"); }
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && m_GO != null && m_GO.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (m_GO == null || !m_GO.Live || !m_GO.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this, routine = routine };
            Coroutine.s_All.Add(co);
            co.Step();
            return co;
        }

        /// <summary>
        /// Only the Coroutine overload exists in this stub. Unity's MonoBehaviour can also stop a
        /// coroutine by its IEnumerator or by method name.
        /// </summary>
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }

        public void StopAllCoroutines() { Coroutine.StopAll(this); }
    }

    public class ScriptableObject : Object { }

    public class TextAsset : Object
    {
        byte[] m_Bytes;
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text { get { return Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF'); } }
        public override string ToString() { return text; }
    }
}
