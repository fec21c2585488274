// Stand-in for UnityEngine's Resources (JSON prefab/asset files under dataPath/Resources) and Instantiate's deep clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using LitJson;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly string[] s_Exts = { ".prefab", ".asset", ".csv", ".txt", ".json", ".bytes" };

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        // The first file at the path (by extension order) that gives the type; null when there is none.
        public static Object Load(string path, Type type)
        {
            foreach (var ext in s_Exts)
            {
                var key = path + ext;
                if (!s_Cache.TryGetValue(key, out var obj))
                {
                    var file = Path.Combine(Application.dataPath, "Resources", key);
                    if (!File.Exists(file)) continue;
                    obj = Read(file, key, ext);
                }
                if (obj == null) continue;
                if (type.IsInstanceOfType(obj)) return obj;
                if (obj is GameObject go && (typeof(Component).IsAssignableFrom(type) || type.IsInterface))
                    return go.GetComponent(type);
            }
            return null;
        }

        static Object Read(string file, string key, string ext)
        {
            var name = Path.GetFileNameWithoutExtension(file);
            if (ext != ".prefab" && ext != ".asset")
                return s_Cache[key] = new TextAsset(File.ReadAllBytes(file)) { name = name };
            try
            {
                var data = JsonMapper.ToObject(File.ReadAllText(file));
                return ext == ".prefab" ? AssetReader.ReadPrefab(data, name, key) : AssetReader.ReadAsset(data, name, key);
            }
            catch (Exception e)
            {
                Debug.LogError("Resources: can't read " + key + ": " + e.Message);
                s_Cache.Remove(key);
                return null;
            }
        }
    }

    // Builds prefab hierarchies and assets from JSON, setting fields by name.
    internal static class AssetReader
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MemberInfo> s_Members = new Dictionary<(Type, string), MemberInfo>();
        static Dictionary<string, List<Type>> s_Types;
        static int s_AsmCount;

        internal static GameObject ReadPrefab(JsonData d, string name, string key)
        {
            var pending = new List<KeyValuePair<object, JsonData>>();
            var root = Build(d, null, pending, name);
            Resources.s_Cache[key] = root;
            foreach (var p in pending) SetFields(p.Key, p.Value, root);
            foreach (var c in root.GetComponentsInChildren<Component>(true)) AfterDeserialize(c);
            return root;
        }

        internal static Object ReadAsset(JsonData d, string name, string key)
        {
            var type = Has(d, "type") ? FindType((string)d["type"], typeof(Object)) : null;
            if (type == null || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
            {
                Debug.LogError("Resources: " + key + " names no asset type");
                return null;
            }
            var o = (Object)Cloner.New(type);
            o.name = name;
            Resources.s_Cache[key] = o;
            if (Has(d, "fields")) SetFields(o, d["fields"], null);
            AfterDeserialize(o);
            return o;
        }

        static void AfterDeserialize(object o)
        {
            if (o is ISerializationCallbackReceiver r)
            {
                try { r.OnAfterDeserialize(); } catch (Exception e) { Debug.LogException(e); }
            }
        }

        static bool Has(JsonData d, string key) { return d != null && d.IsObject && d.ContainsKey(key) && !IsNull(d[key]); }
        static bool IsNull(JsonData d) { return d == null || d.GetJsonType() == JsonType.None; }

        static GameObject Build(JsonData d, Transform parent, List<KeyValuePair<object, JsonData>> pending, string name)
        {
            var go = new GameObject(Has(d, "name") ? (string)d["name"] : name, true);
            if (Has(d, "active")) go.m_Active = (bool)d["active"];
            if (Has(d, "tag")) go.tag = (string)d["tag"];
            if (Has(d, "layer")) go.layer = (int)d["layer"];
            if (parent != null) { go.transform.m_Parent = parent; parent.Children.Add(go.transform); }
            if (Has(d, "components"))
                foreach (JsonData c in d["components"])
                {
                    var tn = Has(c, "type") ? (string)c["type"] : "";
                    Component comp;
                    if (tn == "Transform" || tn == "UnityEngine.Transform") comp = go.transform;
                    else if (tn == "RectTransform" || tn == "UnityEngine.RectTransform") comp = go.MakeRect();
                    else
                    {
                        var t = FindType(tn, typeof(Component));
                        if (t == null || t.IsAbstract) { Debug.LogWarning("Resources: unknown component type '" + tn + "' in " + go.name); continue; }
                        comp = go.AddRaw(t);
                    }
                    if (Has(c, "fields")) pending.Add(new KeyValuePair<object, JsonData>(comp, c["fields"]));
                }
            if (Has(d, "children"))
                foreach (JsonData ch in d["children"]) Build(ch, go.transform, pending, "GameObject");
            return go;
        }

        static void SetFields(object target, JsonData fields, GameObject root)
        {
            if (fields == null || !fields.IsObject) return;
            foreach (var key in fields.Keys)
            {
                var m = Member(target.GetType(), key);
                if (m == null) { Debug.LogWarning("Resources: " + target.GetType().Name + " has no field '" + key + "'"); continue; }
                var f = m as FieldInfo;
                var p = m as PropertyInfo;
                var mt = f != null ? f.FieldType : p.PropertyType;
                var j = fields[key];
                object value;
                try
                {
                    var add = mt.GetMethod("AddPersistentListener", new[] { typeof(Object), typeof(string) });
                    if (add != null && j != null && j.IsArray)
                    {
                        value = (f != null ? f.GetValue(target) : p.CanRead ? p.GetValue(target) : null) ?? Cloner.New(mt);
                        foreach (JsonData call in j) AddCall(value, add, call, root);
                    }
                    else value = Convert(j, mt, root);
                    if (f != null) f.SetValue(target, value); else p.SetValue(target, value);
                }
                catch (Exception e) { Debug.LogWarning("Resources: can't set " + target.GetType().Name + "." + key + ": " + e.Message); }
            }
        }

        static void AddCall(object ev, MethodInfo add, JsonData call, GameObject root)
        {
            var t = Has(call, "ref") ? Find(root, (string)call["ref"]) : null;
            var method = Has(call, "method") ? (string)call["method"] : "";
            var target = t == null ? null : t.gameObject.m_Comps.FirstOrDefault(c => c.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null) != null);
            if (target == null) { Debug.LogWarning("Resources: no public " + method + "() for a persistent call"); return; }
            add.Invoke(ev, new object[] { target, method });
        }

        static MemberInfo Member(Type type, string name)
        {
            if (s_Members.TryGetValue((type, name), out var m)) return m;
            // A field Unity serializes (public or [SerializeField]) wins over a private one of the same name.
            for (var t = type; t != null && m == null; t = t.BaseType)
            {
                var f = t.GetField(name, All);
                if (f != null && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) m = f;
            }
            for (var t = type; t != null && m == null; t = t.BaseType) m = t.GetField(name, All);
            for (var t = type; t != null && m == null; t = t.BaseType)
            {
                var p = t.GetProperty(name, All);
                if (p != null && p.GetSetMethod(true) != null && p.GetIndexParameters().Length == 0) m = p;
            }
            return s_Members[(type, name)] = m;
        }

        static Transform Find(GameObject root, string path)
        {
            if (root == null) return null;
            return path == "" ? root.transform : root.transform.Find(path);
        }

        static double Num(JsonData j)
        {
            if (j.IsInt) return (int)j;
            if (j.IsLong) return (long)j;
            if (j.IsDouble) return (double)j;
            if (j.IsBoolean) return (bool)j ? 1 : 0;
            return double.Parse((string)j, CultureInfo.InvariantCulture);
        }

        static bool IsNumeric(Type t) { return t.IsPrimitive && t != typeof(bool) && t != typeof(char) && t != typeof(IntPtr) && t != typeof(UIntPtr); }

        internal static object Convert(JsonData j, Type t, GameObject root)
        {
            if (IsNull(j)) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (j.IsObject)
            {
                if (Has(j, "ref")) return Ref(j, t, root);
                if (Has(j, "res")) return Resources.Load((string)j["res"], typeof(Object).IsAssignableFrom(t) ? t : typeof(Object));
                var actual = t;
                var fields = j;
                if (Has(j, "type") && j["type"].IsString)
                {
                    var named = FindType((string)j["type"], t);
                    if (named != null) { actual = named; fields = Has(j, "fields") ? j["fields"] : null; }
                }
                if (typeof(Component).IsAssignableFrom(actual) || actual == typeof(GameObject) || actual.IsAbstract || actual.IsInterface)
                {
                    Debug.LogWarning("Resources: can't make a " + actual.Name + " inline");
                    return null;
                }
                var o = Cloner.New(actual);
                SetFields(o, fields, root);
                if (o is Object) AfterDeserialize(o);
                return o;
            }
            if (t == typeof(object)) return j.IsString ? (object)(string)j : j.IsBoolean ? (object)(bool)j : Num(j);
            if (j.IsArray)
            {
                if (t.IsArray)
                {
                    var et = t.GetElementType();
                    var a = Array.CreateInstance(et, j.Count);
                    for (int i = 0; i < j.Count; i++) a.SetValue(Convert(j[i], et, root), i);
                    return a;
                }
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    var et = t.GetGenericArguments()[0];
                    var list = (IList)Activator.CreateInstance(t);
                    foreach (JsonData e in j) list.Add(Convert(e, et, root));
                    return list;
                }
                if (t.IsValueType)
                {
                    var ctor = t.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == j.Count && c.GetParameters().All(p => IsNumeric(p.ParameterType)));
                    if (ctor != null)
                        return ctor.Invoke(ctor.GetParameters().Select((p, i) => System.Convert.ChangeType(Num(j[i]), p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
                }
            }
            else if (t == typeof(string)) return j.IsString ? (string)j : j.ToJson();
            else if (t.IsEnum) return j.IsString ? Enum.Parse(t, (string)j) : Enum.ToObject(t, (long)Num(j));
            else if (t == typeof(bool) && j.IsBoolean) return (bool)j;
            else if (IsNumeric(t)) return System.Convert.ChangeType(Num(j), t, CultureInfo.InvariantCulture);
            else if (j.IsString && typeof(Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject) && !t.IsAbstract)
            {
                var placeholder = (Object)Cloner.New(t);
                placeholder.name = (string)j;
                return placeholder;
            }
            var conv = Implicit(j, t);
            if (conv != null) return conv.Invoke(null, new[] { Convert(j, conv.GetParameters()[0].ParameterType, root) });
            throw new FormatException("no conversion from " + j.GetJsonType() + " to " + t.Name);
        }

        // An implicit conversion into t from the kind of value the JSON holds (int preferred for integers).
        static MethodInfo Implicit(JsonData j, Type t)
        {
            MethodInfo best = null;
            foreach (var m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
            {
                if (m.Name != "op_Implicit" || m.ReturnType != t || m.GetParameters().Length != 1) continue;
                var p = m.GetParameters()[0].ParameterType;
                bool fits = j.IsString ? p == typeof(string)
                    : j.IsBoolean ? p == typeof(bool)
                    : j.IsArray ? (p.IsValueType && !p.IsPrimitive) || p.IsArray
                    : IsNumeric(p);
                if (!fits) continue;
                if (best == null || ((j.IsInt || j.IsLong) && p == typeof(int))) best = m;
            }
            return best;
        }

        static object Ref(JsonData j, Type t, GameObject root)
        {
            var tr = Find(root, (string)j["ref"]);
            if (tr == null) { Debug.LogWarning("Resources: no object at ref '" + (string)j["ref"] + "'"); return null; }
            if (Has(j, "type")) return tr.gameObject.GetComponent(FindType((string)j["type"], typeof(Component)));
            if (t.IsAssignableFrom(typeof(GameObject))) return tr.gameObject;
            return tr.gameObject.m_Comps.FirstOrDefault(t.IsInstanceOfType);
        }

        // Type by short or full name, searched in the loaded non-framework assemblies.
        internal static Type FindType(string name, Type baseType)
        {
            if (s_Types == null || (!s_Types.ContainsKey(name) && AppDomain.CurrentDomain.GetAssemblies().Length != s_AsmCount)) Index();
            if (s_Types.TryGetValue(name, out var list))
                foreach (var t in list) if (baseType.IsAssignableFrom(t)) return t;
            var sys = Type.GetType(name);
            return sys != null && baseType.IsAssignableFrom(sys) ? sys : null;
        }

        static bool Framework(Assembly a)
        {
            var n = a.GetName().Name;
            return n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n == "netstandard" || n.StartsWith("xunit") || n == "LitJSON";
        }

        static void Index()
        {
            var seen = new HashSet<string>();
            var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies().Where(a => !Framework(a)));
            while (queue.Count > 0)
            {
                var a = queue.Dequeue();
                if (!seen.Add(a.FullName)) continue;
                foreach (var r in a.GetReferencedAssemblies())
                    if (!seen.Contains(r.FullName))
                        try { var ra = Assembly.Load(r); if (!Framework(ra)) queue.Enqueue(ra); } catch (Exception) { }
            }
            s_Types = new Dictionary<string, List<Type>>();
            var asms = AppDomain.CurrentDomain.GetAssemblies();
            s_AsmCount = asms.Length;
            foreach (var a in asms.Where(x => !Framework(x)))
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                foreach (var t in types)
                    foreach (var n in new[] { t.Name, t.FullName, t.FullName?.Replace('+', '.') }.Distinct())
                    {
                        if (n == null) continue;
                        if (!s_Types.TryGetValue(n, out var list)) s_Types[n] = list = new List<Type>();
                        list.Add(t);
                    }
            }
        }
    }

    // Instantiate's deep clone: hierarchy and components, with references inside the original re-pointed.
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> s_Plain = new Dictionary<Type, bool>();

        internal static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (Exception e) when (e is MissingMethodException || e is TargetInvocationException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        internal static Object Instantiate(Object original)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var o = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
                map[original] = o;
                CopyFields(original, o, map);
                o.name = original.name + "(Clone)";
                return o;
            }
            var comps = new List<Component>();
            var copy = CopyTree(src, null, map, comps);
            foreach (var c in comps) CopyFields(c, map[c], map);
            copy.name = src.name + "(Clone)";
            foreach (var t in copy.GetComponentsInChildren<Transform>(true))
            {
                t.m_GO.m_Asset = false;
                GameObject.s_Scene.Add(t.m_GO);
            }
            foreach (var c in copy.GetComponentsInChildren<Component>(true))
                if (c is ISerializationCallbackReceiver r)
                    try { r.OnAfterDeserialize(); } catch (Exception e) { Debug.LogException(e); }
            if (copy.m_Active) copy.Activated();
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> comps)
        {
            var go = new GameObject(src.name, true) { m_Active = src.m_Active, tag = src.tag, layer = src.layer };
            map[src] = go;
            if (src.transform is RectTransform) go.MakeRect();
            if (parent != null) { go.transform.m_Parent = parent; parent.Children.Add(go.transform); }
            for (int i = 0; i < src.m_Comps.Count; i++)
            {
                var c = src.m_Comps[i];
                if (c.destroyed) continue;
                map[c] = i == 0 ? go.transform : go.AddRaw(c.GetType());
                comps.Add(c);
            }
            foreach (var ch in src.transform.Children) CopyTree(ch.m_GO, go.transform, map, comps);
            return go;
        }

        static FieldInfo[] Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            // Every instance field up the class chain is copied, private and non-serialized ones
            // included; only fields marked NoClone are left out. Unity's Instantiate carries over
            // only the fields it serializes (public or SerializeField), so anything else differs
            // between the two.
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NoCloneAttribute), false)) list.Add(f);
            return s_Fields[type] = list.ToArray();
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, Clone(f.GetValue(src), map));
        }

        static bool Plain(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (!t.IsValueType) return false;
            if (s_Plain.TryGetValue(t, out var p)) return p;
            s_Plain[t] = true;
            return s_Plain[t] = Fields(t).All(f => Plain(f.FieldType));
        }

        static object Clone(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            // The map sends each object reached twice to a single copy, so a plain class instance
            // shared by two fields is still shared in the clone. Unity's serialized copy gives
            // each field its own instance unless the field uses SerializeReference.
            if (map.TryGetValue(v, out var done)) return done;
            var t = v.GetType();
            if (Plain(t) || v is Object || v is MemberInfo || v is Assembly || v is YieldInstruction || t.IsPointer) return v;
            if (v is Delegate d)
            {
                Delegate res = null;
                foreach (var x in d.GetInvocationList())
                    res = Delegate.Combine(res, x.Target != null && map.TryGetValue(x.Target, out var nt) ? Delegate.CreateDelegate(x.GetType(), nt, x.Method) : x);
                return map[v] = res;
            }
            if (v is Array a)
            {
                var et = t.GetElementType();
                if (a.Rank != 1 || Plain(et)) return map[v] = a.Clone();
                var na = Array.CreateInstance(et, a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(Clone(a.GetValue(i), map), i);
                return na;
            }
            if (v is IDictionary dict && t.IsGenericType)
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                map[v] = nd;
                foreach (DictionaryEntry e in dict) nd[Clone(e.Key, map)] = Clone(e.Value, map);
                return nd;
            }
            var o = t.IsValueType ? RuntimeHelpers.GetUninitializedObject(t) : New(t);
            if (!t.IsValueType) map[v] = o;
            CopyFields(v, o, map);
            return o;
        }
    }
}
