// Stand-in for UnityEngine.JsonUtility (FromJson, ToJson): public and [SerializeField] fields of serializable classes
// and structs, arrays and lists; enums as numbers; fields missing from the text keep their values; references to
// engine objects are not written.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Reads and writes JSON by reflection over the fields that Engine.Serialized accepts, from the
    /// base class down, stopping at the engine's base types. Read builds or reuses the current
    /// value, and Fill sets only the fields present in the text.
    /// </summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            using var doc = JsonDocument.Parse(json);
            return Read(doc.RootElement, type, null);
        }

        /// <summary>
        /// A list or array passed in is written as a JSON array, whereas Unity does not serialize a
        /// bare array or list at the top level.
        /// </summary>
        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            using var stream = new System.IO.MemoryStream();
            using (var w = new Utf8JsonWriter(stream)) Write(w, obj);
            return System.Text.Encoding.UTF8.GetString(stream.ToArray());
        }

        static void Write(Utf8JsonWriter w, object value)
        {
            switch (value)
            {
                case null: w.WriteNullValue(); return;
                case string s: w.WriteStringValue(s); return;
                case bool b: w.WriteBooleanValue(b); return;
                case Enum en: w.WriteNumberValue(Convert.ToInt64(en, CultureInfo.InvariantCulture)); return;
                case float f: w.WriteNumberValue(f); return;
                case double d: w.WriteNumberValue(d); return;
                case IList list:
                    w.WriteStartArray();
                    foreach (var item in list) Write(w, item);
                    w.WriteEndArray();
                    return;
            }
            if (value.GetType().IsPrimitive) { w.WriteNumberValue(Convert.ToDecimal(value, CultureInfo.InvariantCulture)); return; }
            w.WriteStartObject();
            foreach (var f in Fields(value.GetType()))
            {
                var v = f.GetValue(value);
                if (typeof(Object).IsAssignableFrom(f.FieldType) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                w.WritePropertyName(f.Name);
                Write(w, v);
            }
            w.WriteEndObject();
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType) chain.Insert(0, t);
            foreach (var t in chain)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Hosting.Engine.Serialized(f)) yield return f;
        }

        static object Fill(JsonElement e, object target)
        {
            foreach (var f in Fields(target.GetType()))
                if (e.TryGetProperty(f.Name, out var v)) f.SetValue(target, Read(v, f.FieldType, f.GetValue(target)));
            return target;
        }

        static object Read(JsonElement e, Type type, object current)
        {
            if (type == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : current;
            if (type.IsEnum) return Enum.ToObject(type, e.ValueKind == JsonValueKind.Number ? e.GetInt64() : 0);
            if (type == typeof(bool)) return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
            if (type.IsPrimitive || type == typeof(decimal))
                return e.ValueKind == JsonValueKind.Number ? Convert.ChangeType(e.GetDouble(), type, CultureInfo.InvariantCulture) : current;
            if (type.IsArray)
            {
                var et = type.GetElementType();
                if (e.ValueKind != JsonValueKind.Array) return Array.CreateInstance(et, 0);
                var a = Array.CreateInstance(et, e.GetArrayLength());
                int i = 0;
                foreach (var item in e.EnumerateArray()) a.SetValue(Read(item, et, null), i++);
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                if (e.ValueKind == JsonValueKind.Array)
                    foreach (var item in e.EnumerateArray()) list.Add(Read(item, type.GetGenericArguments()[0], null));
                return list;
            }
            if (typeof(Object).IsAssignableFrom(type) || e.ValueKind != JsonValueKind.Object) return current;
            return Fill(e, current ?? Activator.CreateInstance(type, true));
        }
    }
}
