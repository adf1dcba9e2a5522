// Stand-in for the Unity engine: JsonUtility. Writes and reads the public (or [SerializeField]) fields of
// [Serializable] classes; like Unity it writes a null string as "" and a null [Serializable] object
// (inside arrays too) as one with default values, and a null array or list as []; reading, an empty
// string gives null and malformed JSON throws ArgumentException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Writes and reads JSON in the shape JsonUtility uses, walking fields by reflection and
    /// parsing with System.Text.Json. It keeps only these field types: primitives, strings, enums,
    /// Vector2, Vector3, Color, [Serializable] classes, and one-level arrays or lists of them.
    /// Other fields, such as Quaternion, Rect and Bounds, are skipped silently, although Unity
    /// serializes those.
    /// </summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            StringBuilder sb = new StringBuilder();
            WriteObject(sb, obj, obj.GetType());
            return sb.ToString();
        }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                    return Read(doc.RootElement, type);
            }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            return t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) && !f.IsNotSerialized && !f.IsInitOnly && Supported(f.FieldType));
        }
        static bool IsList(Type t) { return t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)); }
        static Type Element(Type t) { return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]; }
        static bool Serializable(Type t) { return t.GetCustomAttribute<SerializableAttribute>() != null && !t.IsPrimitive && t != typeof(string) && !t.IsEnum; }
        static bool Supported(Type t)
        {
            if (IsList(t)) { Type e = Element(t); return !IsList(e) && Supported(e); }
            return t.IsPrimitive || t == typeof(string) || t.IsEnum || t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color) || Serializable(t);
        }

        static void WriteObject(StringBuilder sb, object obj, Type type)
        {
            sb.Append('{');
            bool first = true;
            foreach (FieldInfo f in Fields(type))
            {
                if (!first) sb.Append(',');
                first = false;
                WriteString(sb, f.Name);
                sb.Append(':');
                WriteValue(sb, f.GetValue(obj), f.FieldType);
            }
            sb.Append('}');
        }
        static void WriteValue(StringBuilder sb, object v, Type t)
        {
            if (t == typeof(string)) WriteString(sb, (string)v ?? "");
            else if (t == typeof(bool)) sb.Append((bool)v ? "true" : "false");
            else if (t.IsEnum) sb.Append(Convert.ToInt64(v).ToString(CultureInfo.InvariantCulture));
            else if (t == typeof(float)) sb.Append(((float)v).ToString("R", CultureInfo.InvariantCulture));
            else if (t == typeof(double)) sb.Append(((double)v).ToString("R", CultureInfo.InvariantCulture));
            else if (t.IsPrimitive) sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture));
            else if (IsList(t))
            {
                sb.Append('[');
                if (v != null)
                {
                    int i = 0;
                    foreach (object e in (IEnumerable)v) { if (i++ > 0) sb.Append(','); WriteValue(sb, e, Element(t)); }
                }
                sb.Append(']');
            }
            else WriteObject(sb, v ?? Activator.CreateInstance(t), t);
        }
        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                else if (c == '\n') sb.Append("\\n");
                else if (c == '\r') sb.Append("\\r");
                else if (c == '\t') sb.Append("\\t");
                else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                else sb.Append(c);
            }
            sb.Append('"');
        }

        static object Read(JsonElement e, Type t)
        {
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ValueKind == JsonValueKind.Null ? "" : e.GetRawText();
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True;
            if (t.IsEnum) return Enum.ToObject(t, e.ValueKind == JsonValueKind.Number ? e.GetInt64() : 0);
            if (t.IsPrimitive)
            {
                double d = e.ValueKind == JsonValueKind.Number ? e.GetDouble()
                    : e.ValueKind == JsonValueKind.String && double.TryParse(e.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
                return Convert.ChangeType(t == typeof(float) || t == typeof(double) ? d : Math.Truncate(d), t, CultureInfo.InvariantCulture);
            }
            if (IsList(t))
            {
                Type et = Element(t);
                List<object> items = e.ValueKind == JsonValueKind.Array ? e.EnumerateArray().Select(x => Read(x, et)).ToList() : new List<object>();
                if (t.IsArray) { Array a = Array.CreateInstance(et, items.Count); for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i); return a; }
                IList l = (IList)Activator.CreateInstance(t);
                foreach (object o in items) l.Add(o);
                return l;
            }
            // Creates any type here, MonoBehaviour included. Unity's FromJson throws
            // ArgumentException for MonoBehaviour and ScriptableObject types and requires
            // FromJsonOverwrite for them.
            object obj = Activator.CreateInstance(t, true);
            if (e.ValueKind != JsonValueKind.Object) return obj;
            foreach (FieldInfo f in Fields(t))
            {
                JsonElement v;
                if (e.TryGetProperty(f.Name, out v)) f.SetValue(obj, Read(v, f.FieldType));
            }
            return obj;
        }
    }
}
