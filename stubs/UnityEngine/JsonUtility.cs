// Stand-in for Unity's JsonUtility (UnityEngine): Unity's field serialization rules written with reflection and System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    // Serializes what Unity's serializer would: public and [SerializeField] instance fields (not [NonSerialized],
    // static, const or readonly) of primitive, enum, string, [Serializable] class or struct type, and 1-D arrays and
    // List<T> of those. Enums are written as numbers, a null string as "", a null list or array as [] and a null
    // [Serializable] class as its default instance. References to UnityEngine.Object fields are left out.
    public static class JsonUtility
    {
        private const int MaxDepth = 10;
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, SkipValidation = true };
            if (prettyPrint)
            {
                options.Indented = true;
                options.IndentSize = 4;
            }
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, options))
                {
                    WriteObject(writer, obj, 0);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (IsEngineObject(type) || type.IsAbstract || type.IsInterface)
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            }
            if (string.IsNullOrWhiteSpace(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            object result = CreateInstance(type);
            using (JsonDocument doc = Parse(json))
            {
                Populate(result, doc.RootElement, 0);
            }
            return result;
        }

        private static JsonDocument Parse(string json)
        {
            JsonDocument doc;
            try
            {
                doc = JsonDocument.Parse(json);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
            if (doc.RootElement.ValueKind != JsonValueKind.Object)
            {
                doc.Dispose();
                throw new ArgumentException("JSON must represent an object type.");
            }
            return doc;
        }

        // Serialized fields, base class fields first, stopping at the engine's own UnityEngine.Object classes.
        private static FieldInfo[] SerializedFields(Type type)
        {
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out FieldInfo[] cached)) return cached;
                var chain = new List<Type>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                {
                    if (IsEngineObject(t) && t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal)) break;
                    chain.Insert(0, t);
                }
                var fields = new List<FieldInfo>();
                foreach (Type t in chain)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                        if (!IsSerializable(f.FieldType, true)) continue;
                        fields.Add(f);
                    }
                }
                cached = fields.ToArray();
                s_Fields[type] = cached;
                return cached;
            }
        }

        private static bool IsEngineObject(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (t.FullName == "UnityEngine.Object") return true;
            }
            return false;
        }

        private static Type ElementType(Type type)
        {
            if (type.IsArray && type.GetArrayRank() == 1) return type.GetElementType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return type.GetGenericArguments()[0];
            return null;
        }

        private static bool IsSerializable(Type type, bool allowCollection)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return type != typeof(IntPtr) && type != typeof(UIntPtr);
            Type element = ElementType(type);
            if (element != null) return allowCollection && IsSerializable(element, false);
            if (type.IsArray || type.IsAbstract || type.IsInterface || type.IsPointer || type.ContainsGenericParameters) return false;
            if (IsEngineObject(type) || typeof(Delegate).IsAssignableFrom(type)) return false;
            if (type.Namespace != null && type.Namespace.StartsWith("System", StringComparison.Ordinal)) return false;
            return type.IsDefined(typeof(SerializableAttribute), false);
        }

        private static object CreateInstance(Type type)
        {
            if (type == typeof(string)) return "";
            if (type.IsValueType) return Activator.CreateInstance(type);
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }

        private static void WriteObject(Utf8JsonWriter writer, object obj, int depth)
        {
            writer.WriteStartObject();
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                // Past Unity's depth limit, nested classes are no longer written (this also ends self-nesting types).
                if (depth >= MaxDepth && !f.FieldType.IsPrimitive && !f.FieldType.IsEnum && f.FieldType != typeof(string)) continue;
                writer.WritePropertyName(f.Name);
                WriteValue(writer, f.FieldType, f.GetValue(obj), depth + 1);
            }
            writer.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter writer, Type type, object value, int depth)
        {
            if (type == typeof(string))
            {
                writer.WriteStringValue((string)value ?? "");
            }
            else if (type == typeof(bool))
            {
                writer.WriteBooleanValue((bool)value);
            }
            else if (type == typeof(float) || type == typeof(double))
            {
                double d = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                if (double.IsNaN(d) || double.IsInfinity(d)) writer.WriteRawValue(d.ToString(CultureInfo.InvariantCulture), true);
                else if (type == typeof(float)) writer.WriteNumberValue((float)value);
                else writer.WriteNumberValue(d);
            }
            else if (type == typeof(ulong))
            {
                writer.WriteNumberValue((ulong)value);
            }
            else if (type.IsPrimitive || type.IsEnum)
            {
                writer.WriteNumberValue(type == typeof(char) ? (char)value : Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            else if (ElementType(type) is Type element)
            {
                writer.WriteStartArray();
                if (value != null)
                {
                    foreach (object item in (IEnumerable)value) WriteValue(writer, element, item, depth);
                }
                writer.WriteEndArray();
            }
            else
            {
                WriteObject(writer, value ?? CreateInstance(type), depth);
            }
        }

        private static void Populate(object target, JsonElement json, int depth)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (!json.TryGetProperty(f.Name, out JsonElement element)) continue;
                if (TryRead(f.FieldType, element, f.GetValue(target), depth + 1, out object value)) f.SetValue(target, value);
            }
        }

        // Reads a JSON value into the given type; a value of the wrong kind leaves the field as it was.
        private static bool TryRead(Type type, JsonElement json, object existing, int depth, out object value)
        {
            value = null;
            if (type == typeof(string))
            {
                if (json.ValueKind != JsonValueKind.String) return false;
                value = json.GetString();
                return true;
            }
            if (type == typeof(bool))
            {
                if (json.ValueKind == JsonValueKind.True || json.ValueKind == JsonValueKind.False) value = json.GetBoolean();
                else if (json.ValueKind == JsonValueKind.Number) value = json.GetDouble() != 0.0;
                else return false;
                return true;
            }
            if (type.IsEnum)
            {
                if (json.ValueKind == JsonValueKind.Number && json.TryGetInt64(out long n)) value = Enum.ToObject(type, n);
                else if (json.ValueKind == JsonValueKind.String && Enum.TryParse(type, json.GetString(), out object named)) value = named;
                else return false;
                return true;
            }
            if (type.IsPrimitive)
            {
                if (json.ValueKind != JsonValueKind.Number) return false;
                try
                {
                    if (type == typeof(float)) value = (float)json.GetDouble();
                    else if (type == typeof(double)) value = json.GetDouble();
                    else if (type == typeof(ulong)) value = json.TryGetUInt64(out ulong u) ? u : (ulong)json.GetDouble();
                    else if (type == typeof(char)) value = (char)json.GetInt64();
                    else value = Convert.ChangeType(json.TryGetInt64(out long l) ? l : (long)json.GetDouble(), type, CultureInfo.InvariantCulture);
                }
                catch (Exception e) when (e is OverflowException || e is FormatException)
                {
                    return false;
                }
                return true;
            }
            if (ElementType(type) is Type element)
            {
                if (json.ValueKind != JsonValueKind.Array) return false;
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (JsonElement item in json.EnumerateArray())
                {
                    list.Add(TryRead(element, item, null, depth, out object itemValue) ? itemValue : CreateInstance(element));
                }
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(element, list.Count);
                    list.CopyTo(array, 0);
                    value = array;
                }
                else
                {
                    value = list;
                }
                return true;
            }
            if (json.ValueKind != JsonValueKind.Object || depth > MaxDepth) return false;
            value = existing ?? CreateInstance(type);
            Populate(value, json, depth);
            return true;
        }
    }
}
