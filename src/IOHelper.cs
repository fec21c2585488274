/*
 * Converts saved objects to and from LitJson trees by reflection. SaveData builds a JsonData tree
 * with ToJson and writes its text, and LoadData parses the file and rebuilds an object of the
 * given type with FromJson. Writing and reading both walk the same list from Fields, so field
 * order and membership match. IsFloatStruct picks the structs that become number arrays. FromJson
 * carries a depth so that missing nested classes are only created down to MAX_DEPTH.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using LitJson;

/// <summary>
/// Save files as JSON. Like Unity's serializer, the public fields (and [SerializeField] ones) of
/// plain classes and structs are written, object references are not; on reading, a null string
/// becomes "" and a null plain class a default instance, so empty save slots load as empty nodes.
/// Structs of floats only (Vector3, Quaternion, Color) are arrays of numbers, enums are names,
/// byte arrays base64, dictionaries objects keyed by the key's text.
/// </summary>
public static class IOHelper
{
    /// <summary>
    /// Past this depth a missing class field is left null instead of being created, which ends the
    /// filling for a type that holds a field of its own type.
    /// </summary>
    const int MAX_DEPTH = 10;

    public static void CreateDirectory(string path)
    {
        Directory.CreateDirectory(path);
    }

    public static void SaveData(string fileName, object data)
    {
        File.WriteAllText(fileName, ToJson(data).ToJson());
    }

    /// <summary>
    /// Null when the file does not exist.
    /// </summary>
    public static object LoadData(string fileName, Type type)
    {
        if (!File.Exists(fileName))
            return null;
        return FromJson(JsonMapper.ToObject(File.ReadAllText(fileName)), type, 0);
    }

    /// <summary>
    /// Unix seconds, e.g. 1970-01-01 00:01:40 UTC gives "100"; BaseFun.RecordTime shows it.
    /// </summary>
    public static string ToTimestamp(DateTime t)
    {
        return new DateTimeOffset(t.ToUniversalTime()).ToUnixTimeSeconds().ToString();
    }

    static JsonData ToJson(object v)
    {
        // Unity objects and delegates are references, so they are written as JSON null.
        if (v == null || v is UnityEngine.Object || v is Delegate)
            return null;
        Type t = v.GetType();
        if (v is string) return new JsonData((string)v);
        if (v is bool) return new JsonData((bool)v);
        // An enum value is stored as its name, and FromJson parses that name back with Enum.Parse.
        if (t.IsEnum) return new JsonData(v.ToString());
        if (v is float || v is double || v is decimal) return new JsonData(Double(v));
        // Types wider than int are written as Int64. The remaining primitives, such as int, short,
        // byte and char, go through Convert.ToInt32 below.
        if (v is long || v is ulong || v is uint) return new JsonData(Convert.ToInt64(v));
        if (t.IsPrimitive) return new JsonData(Convert.ToInt32(v));
        // This check has to come before the IList branch, because a byte[] is also an IList and
        // would otherwise be written as an array of numbers.
        if (v is byte[]) return new JsonData(Convert.ToBase64String((byte[])v));

        JsonData j = new JsonData();
        if (v is IDictionary)
        {
            j.SetJsonType(JsonType.Object);
            // Keys are stored as their ToString text, and Key converts them back using the
            // dictionary's key type.
            foreach (DictionaryEntry e in (IDictionary)v)
                j[e.Key.ToString()] = ToJson(e.Value);
        }
        else if (v is IList)
        {
            j.SetJsonType(JsonType.Array);
            foreach (object e in (IList)v)
                j.Add(ToJson(e));
        }
        else if (IsFloatStruct(t))
        {
            j.SetJsonType(JsonType.Array);
            // A Vector3 (1, 2, 3) is written as [1, 2, 3] in field order, and FromJson maps the
            // array back to the fields by index.
            foreach (FieldInfo f in Fields(t))
                j.Add(new JsonData(Double(f.GetValue(v))));
        }
        else
        {
            j.SetJsonType(JsonType.Object);
            foreach (FieldInfo f in Fields(t))
                j[f.Name] = ToJson(f.GetValue(v));
        }
        return j;
    }

    static object FromJson(JsonData j, Type t, int depth)
    {
        if (j == null)
        {
            // Unity's serializer keeps no nulls: strings, arrays, lists and plain classes come
            // back empty.
            if (t == typeof(string)) return string.Empty;
            if (t.IsValueType || depth > MAX_DEPTH || typeof(UnityEngine.Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface)
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            // An empty array or object node stands in for the null, so the code below builds an
            // empty array, list or class instance and fills that instance's own missing fields one
            // level deeper.
            j = new JsonData();
            j.SetJsonType(t.IsArray || typeof(IList).IsAssignableFrom(t) ? JsonType.Array : JsonType.Object);
        }
        // A non-string node read as a string keeps its JSON text.
        if (t == typeof(string)) return j.IsString ? (string)j : j.ToJson();
        if (t == typeof(bool)) return (bool)j;
        if (t.IsEnum) return j.IsString ? Enum.Parse(t, (string)j) : Enum.ToObject(t, Number(j));
        // Number reads an int, long, double or numeric text, and ChangeType then converts it to
        // the field's type, so 3.0 read for an int field gives 3.
        if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(Number(j), t, CultureInfo.InvariantCulture);
        // A byte[] is decoded only from a string, and any other node falls through to the IsArray
        // branch and is read element by element.
        if (t == typeof(byte[]) && j.IsString) return Convert.FromBase64String((string)j);

        if (t.IsArray)
        {
            Array a = Array.CreateInstance(t.GetElementType(), j.Count);
            for (int i = 0; i < j.Count; i++)
                a.SetValue(FromJson(j[i], t.GetElementType(), depth + 1), i);
            return a;
        }
        // A parameterless constructor runs even if it is private, so field initializers apply. A
        // type without one is created uninitialized, with its fields zeroed.
        object o = t.IsValueType ? Activator.CreateInstance(t)
            : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true)
            : RuntimeHelpers.GetUninitializedObject(t);
        if (o is IDictionary)
        {
            // The key and value types come from the generic arguments, so this branch expects a
            // two-argument generic dictionary.
            Type[] args = t.GetGenericArguments();
            foreach (string key in j.Keys)
                ((IDictionary)o)[Key(key, args[0])] = FromJson(j[key], args[1], depth + 1);
        }
        else if (o is IList)
        {
            Type et = t.GetGenericArguments()[0];
            for (int i = 0; i < j.Count; i++)
                ((IList)o).Add(FromJson(j[i], et, depth + 1));
        }
        else if (j.IsArray)
        {
            List<FieldInfo> fs = Fields(t);
            // Extra numbers in the array are ignored, and fields beyond the array's length keep
            // their defaults.
            for (int i = 0; i < fs.Count && i < j.Count; i++)
                fs[i].SetValue(o, Convert.ChangeType(Number(j[i]), fs[i].FieldType, CultureInfo.InvariantCulture));
        }
        else
        {
            foreach (FieldInfo f in Fields(t))
            {
                if (j.ContainsKey(f.Name))
                    f.SetValue(o, FromJson(j[f.Name], f.FieldType, depth + 1));
                else if (f.GetValue(o) == null)
                    f.SetValue(o, FromJson(null, f.FieldType, depth + 1));
            }
        }
        return o;
    }

    static object Key(string s, Type t)
    {
        // An enum key is parsed by name, matching the ToString text that ToJson wrote.
        if (t.IsEnum) return Enum.Parse(t, s);
        return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A float goes through its shortest text, so 1.1f is written 1.1 and reads back the same.
    /// </summary>
    static double Double(object v)
    {
        if (v is float)
            return double.Parse(((float)v).ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        return Convert.ToDouble(v);
    }

    static double Number(JsonData j)
    {
        if (j.IsInt) return (int)j;
        if (j.IsLong) return (long)j;
        if (j.IsDouble) return (double)j;
        // Any other node is parsed from its text, so a string "2.5" gives 2.5.
        return double.Parse(j.ToString(), CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The fields Unity would serialize, base classes first.
    /// </summary>
    static List<FieldInfo> Fields(Type t)
    {
        List<FieldInfo> ls = new List<FieldInfo>();
        // Base class fields come first, which keeps a fixed order that the float-struct arrays
        // depend on.
        if (t.BaseType != null && t.BaseType != typeof(object) && t.BaseType != typeof(ValueType))
            ls.AddRange(Fields(t.BaseType));
        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                && !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                ls.Add(f);
        }
        return ls;
    }

    static bool IsFloatStruct(Type t)
    {
        if (!t.IsValueType || t.IsPrimitive)
            return false;
        List<FieldInfo> fs = Fields(t);
        // Vector3 qualifies because it has three float fields. A struct with one int field does
        // not, and an empty struct is written as an object.
        return fs.Count > 0 && fs.TrueForAll(f => f.FieldType == typeof(float));
    }
}
