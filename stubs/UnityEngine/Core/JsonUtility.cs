// Stand-in for the Unity engine: JsonUtility over the fields the engine serializes (public and [SerializeField]) (see README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static partial class JsonUtility
    {
        const int MaxDepth = 10;

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            using var stream = new MemoryStream();
            // Pretty output here uses Utf8JsonWriter's two-space indent. Unity's prettyPrint
            // indents by four spaces, so pretty strings differ from the engine's in whitespace
            // only.
            using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                Type t = obj.GetType();
                if (t.IsPrimitive || t.IsEnum || obj is string || t.IsArray || obj is IList)
                {
                    writer.WriteStartObject();
                    writer.WriteEndObject();
                }
                else
                {
                    WriteObject(writer, obj, 0);
                }
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in SerializedFields.User(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType, depth + 1);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object value, Type type, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                w.WriteStartObject();
                w.WriteNumber("instanceID", value is Object o && o ? o.GetInstanceID() : 0);
                w.WriteEndObject();
                return;
            }
            if (type == typeof(string))
            {
                w.WriteStringValue((string)value ?? "");
                return;
            }
            if (type.IsEnum)
            {
                w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                return;
            }
            switch (value)
            {
                case bool b: w.WriteBooleanValue(b); return;
                case float f: w.WriteRawValue(FormatFloat(f)); return;
                case double d: w.WriteRawValue(FormatDouble(d)); return;
                case char c: w.WriteNumberValue(c); return;
                case ulong ul: w.WriteNumberValue(ul); return;
                case decimal m: w.WriteNumberValue(m); return;
            }
            if (type.IsPrimitive)
            {
                w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                return;
            }
            Type element = SerializedFields.ElementType(type);
            if (element != null)
            {
                w.WriteStartArray();
                if (value != null)
                    foreach (object item in (IEnumerable)value) WriteValue(w, item, element, depth + 1);
                w.WriteEndArray();
                return;
            }
            if (depth > MaxDepth)
            {
                w.WriteStartObject();
                w.WriteEndObject();
                return;
            }
            if (value == null)
            {
                value = type.IsAbstract || type.IsInterface ? null : Cloner.Construct(type);
                if (value == null)
                {
                    w.WriteNullValue();
                    return;
                }
            }
            WriteObject(w, value, depth);
        }

        static string FormatFloat(float f)
        {
            if (float.IsNaN(f) || float.IsInfinity(f)) return "0";
            return f.ToString("R", CultureInfo.InvariantCulture);
        }

        static string FormatDouble(double d)
        {
            if (double.IsNaN(d) || double.IsInfinity(d)) return "0";
            return d.ToString("R", CultureInfo.InvariantCulture);
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            object obj = type.IsValueType ? Activator.CreateInstance(type) : Cloner.Construct(type);
            Overwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            Overwrite(json, objectToOverwrite);
        }

        static void Overwrite(string json, object obj)
        {
            using JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON parse error: The document root must be an object.");
            ReadInto(obj, doc.RootElement, 0);
        }

        static void ReadInto(object obj, JsonElement e, int depth)
        {
            foreach (FieldInfo f in SerializedFields.User(obj.GetType()))
            {
                if (!TryGetProperty(e, f, out JsonElement v)) continue;
                if (TryRead(v, f.FieldType, f.GetValue(obj), depth + 1, out object value)) f.SetValue(obj, value);
            }
        }

        static bool TryGetProperty(JsonElement e, FieldInfo f, out JsonElement v)
        {
            if (e.TryGetProperty(f.Name, out v)) return true;
            foreach (Serialization.FormerlySerializedAsAttribute a in f.GetCustomAttributes(typeof(Serialization.FormerlySerializedAsAttribute), false))
                if (e.TryGetProperty(a.oldName, out v)) return true;
            return false;
        }

        static bool TryRead(JsonElement v, Type type, object existing, int depth, out object value)
        {
            value = null;
            if (typeof(Object).IsAssignableFrom(type)) return false;
            if (type == typeof(string))
            {
                if (v.ValueKind == JsonValueKind.String) value = v.GetString();
                else if (v.ValueKind == JsonValueKind.Null) value = "";
                else value = v.GetRawText();
                return true;
            }
            if (type == typeof(bool))
            {
                if (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False) value = v.GetBoolean();
                else if (v.ValueKind == JsonValueKind.Number) value = v.GetDouble() != 0;
                else return false;
                return true;
            }
            if (type.IsEnum)
            {
                if (v.ValueKind == JsonValueKind.Number) value = Enum.ToObject(type, v.GetInt64());
                else if (v.ValueKind == JsonValueKind.String && Enum.TryParse(type, v.GetString(), true, out object parsed)) value = parsed;
                else return false;
                return true;
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                if (v.ValueKind != JsonValueKind.Number && v.ValueKind != JsonValueKind.String) return false;
                string raw = v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
                if (type == typeof(float) || type == typeof(double) || type == typeof(decimal))
                {
                    if (!double.TryParse(raw, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return false;
                    value = Convert.ChangeType(d, type, CultureInfo.InvariantCulture);
                    return true;
                }
                if (type == typeof(char))
                {
                    value = (char)(int)double.Parse(raw, CultureInfo.InvariantCulture);
                    return true;
                }
                if (decimal.TryParse(raw, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal m))
                {
                    try
                    {
                        value = Convert.ChangeType(Math.Truncate(m), type, CultureInfo.InvariantCulture);
                        return true;
                    }
                    catch (OverflowException)
                    {
                        return false;
                    }
                }
                return false;
            }
            Type element = SerializedFields.ElementType(type);
            if (element != null)
            {
                if (v.ValueKind != JsonValueKind.Array) return false;
                var items = new List<object>();
                foreach (JsonElement item in v.EnumerateArray())
                {
                    object it = null;
                    if (!TryRead(item, element, null, depth + 1, out it)) it = element.IsValueType ? Activator.CreateInstance(element) : null;
                    items.Add(it);
                }
                if (type.IsArray)
                {
                    Array a = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    value = a;
                }
                else
                {
                    var list = (IList)Activator.CreateInstance(type);
                    foreach (object it in items) list.Add(it);
                    value = list;
                }
                return true;
            }
            if (v.ValueKind != JsonValueKind.Object || depth > MaxDepth) return false;
            if (type.IsAbstract || type.IsInterface) return false;
            object target = existing ?? (type.IsValueType ? Activator.CreateInstance(type) : Cloner.Construct(type));
            ReadInto(target, v, depth);
            value = target;
            return true;
        }
    }
}
