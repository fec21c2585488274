// Stand-in for PlayMaker's variables: NamedVariable and the Fsm* kinds, FsmVariables (local and global), FsmOwnerDefault, FsmVar.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public abstract class NamedVariable
    {
        [SerializeField] string name = "";
        [SerializeField] bool useVariable;

        public string Name { get { return name; } set { name = value; } }
        public bool UseVariable { get { return useVariable; } set { useVariable = value; } }
        public bool UsesVariable { get { return !string.IsNullOrEmpty(name); } }
        public bool IsNone { get { return useVariable && string.IsNullOrEmpty(name); } }

        internal abstract object RawValue { get; }

        public override string ToString() { var v = RawValue; return v == null ? "None" : v.ToString(); }
    }

    [Serializable]
    public abstract class NamedVariable<T> : NamedVariable
    {
        [SerializeField] T value;

        public T Value { get { return value; } set { this.value = value; } }

        internal override object RawValue { get { return value; } }
    }

    [Serializable] public class FsmFloat : NamedVariable<float> { public static implicit operator FsmFloat(float v) { return new FsmFloat { Value = v }; } }
    [Serializable] public class FsmInt : NamedVariable<int> { public static implicit operator FsmInt(int v) { return new FsmInt { Value = v }; } }
    [Serializable] public class FsmBool : NamedVariable<bool> { public static implicit operator FsmBool(bool v) { return new FsmBool { Value = v }; } }
    [Serializable] public class FsmColor : NamedVariable<Color> { public static implicit operator FsmColor(Color v) { return new FsmColor { Value = v }; } }
    /// <summary>
    /// This stub has no conversion from GameObject, though PlayMaker's FsmGameObject converts
    /// implicitly from one.
    /// </summary>
    [Serializable] public class FsmGameObject : NamedVariable<GameObject> { }
    [Serializable] public class FsmObject : NamedVariable<UnityEngine.Object> { }
    [Serializable] public class FsmVector3 : NamedVariable<Vector3> { }
    [Serializable] public class FsmMaterial : NamedVariable<Material> { }

    [Serializable]
    public class FsmString : NamedVariable<string>
    {
        public FsmString() { Value = ""; }
        public static implicit operator FsmString(string v) { return new FsmString { Value = v }; }
    }

    [Serializable]
    public class FsmVariables
    {
        public FsmFloat[] floatVariables;
        public FsmInt[] intVariables;
        public FsmBool[] boolVariables;
        public FsmString[] stringVariables;
        public FsmGameObject[] gameObjectVariables;
        public FsmObject[] objectVariables;
        public FsmVector3[] vector3Variables;
        public FsmColor[] colorVariables;
        /// <summary>
        /// This stub keeps only nine kinds. PlayMaker's FsmVariables also holds Vector2, Rect,
        /// Quaternion, Texture, array and enum variables.
        /// </summary>
        public FsmMaterial[] materialVariables;

        static FsmVariables s_Globals;

        // Shared by all FSMs: the "PlayMakerGlobals" resource when there is one, else empty.
        public static FsmVariables GlobalVariables
        {
            get
            {
                if (s_Globals == null)
                {
                    var asset = Resources.Load<PlayMakerGlobals>("PlayMakerGlobals");
                    s_Globals = asset && asset.variables != null ? asset.variables : new FsmVariables();
                }
                return s_Globals;
            }
        }

        // Stand-in only: forget the globals (tests), the next use reloads them.
        public static void ResetGlobals() { s_Globals = null; }

        // A missing variable is created, so game code may set one the FSM data did not declare.
        public FsmFloat GetFsmFloat(string name) { return Get(ref floatVariables, name, true); }
        public FsmInt GetFsmInt(string name) { return Get(ref intVariables, name, true); }
        public FsmBool GetFsmBool(string name) { return Get(ref boolVariables, name, true); }
        public FsmGameObject GetFsmGameObject(string name) { return Get(ref gameObjectVariables, name, true); }
        public FsmObject GetFsmObject(string name) { return Get(ref objectVariables, name, true); }
        public FsmVector3 GetFsmVector3(string name) { return Get(ref vector3Variables, name, true); }

        // The variable of that name and kind (any kind when type is null, never created then).
        internal NamedVariable Find(string name, System.Type type, bool create)
        {
            return K(ref floatVariables, name, type, create) ?? K(ref intVariables, name, type, create)
                ?? K(ref boolVariables, name, type, create) ?? K(ref stringVariables, name, type, create)
                ?? K(ref gameObjectVariables, name, type, create) ?? K(ref objectVariables, name, type, create)
                ?? K(ref vector3Variables, name, type, create) ?? K(ref colorVariables, name, type, create)
                ?? K(ref materialVariables, name, type, create);
        }

        static NamedVariable K<T>(ref T[] list, string name, System.Type type, bool create) where T : NamedVariable, new()
        {
            return type == null || type == typeof(T) ? Get(ref list, name, create && type != null) : null;
        }

        static T Get<T>(ref T[] list, string name, bool create) where T : NamedVariable, new()
        {
            if (list != null) foreach (var v in list) if (v != null && v.Name == name) return v;
            if (!create) return null;
            var nv = new T { Name = name, UseVariable = true };
            int n = list == null ? 0 : list.Length;
            Array.Resize(ref list, n + 1);
            list[n] = nv;
            return nv;
        }
    }

    public enum OwnerDefaultOption { UseOwner, SpecifyGameObject }

    [Serializable]
    public class FsmOwnerDefault
    {
        [SerializeField] OwnerDefaultOption ownerOption;
        [SerializeField] FsmGameObject gameObject = new FsmGameObject();

        public OwnerDefaultOption OwnerOption { get { return ownerOption; } set { ownerOption = value; } }
        public FsmGameObject GameObject { get { return gameObject; } set { gameObject = value; } }
    }

    // A reference to a variable of any kind by its name.
    [Serializable]
    public class FsmVar
    {
        /// <summary>
        /// This stub keeps only the name and the bound variable. PlayMaker's FsmVar also stores a
        /// variable type and a value of each kind.
        /// </summary>
        public string variableName;
        internal NamedVariable namedVar;

        public bool IsNone { get { return namedVar == null || namedVar.IsNone; } }

        public override string ToString() { return namedVar == null ? "None" : namedVar.ToString(); }
    }
}
