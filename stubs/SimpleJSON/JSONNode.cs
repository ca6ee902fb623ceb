// Stand-in for the SimpleJSON node classes (SimpleJSON): a small JSON reader and tree built on System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
    public enum JSONNodeType
    {
        Array = 1,
        Object = 2,
        String = 3,
        Number = 4,
        NullValue = 5,
        Boolean = 6
    }

    // A node of a parsed JSON text. Enumerating a node gives its children as key/value pairs
    // (the key is empty for array items); a missing key or index reads as null.
    public abstract class JSONNode : IEnumerable<KeyValuePair<string, JSONNode>>
    {
        public abstract JSONNodeType Tag { get; }
        public bool IsObject => Tag == JSONNodeType.Object;

        public virtual JSONNode this[int aIndex]
        {
            get => null;
            set { }
        }

        public virtual JSONNode this[string aKey]
        {
            get => null;
            set { }
        }

        public virtual string Value
        {
            get => "";
            set { }
        }

        public virtual void Add(string aKey, JSONNode aItem) { }

        public void Add(JSONNode aItem) => Add(null, aItem);

        public virtual IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            yield break;
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public JSONArray AsArray => this as JSONArray;

        internal abstract void WriteTo(Utf8JsonWriter writer);

        public override string ToString() => ToString(0);

        // The node as JSON text; a positive indent gives one member per line, indented by that many spaces.
        public string ToString(int aIndent)
        {
            var options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, SkipValidation = true };
            if (aIndent > 0)
            {
                options.Indented = true;
                options.IndentSize = aIndent;
            }
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, options))
                {
                    WriteTo(writer);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static JSONNode Parse(string aJSON)
        {
            var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            using (JsonDocument doc = JsonDocument.Parse(aJSON, options))
            {
                return FromElement(doc.RootElement);
            }
        }

        private static JSONNode FromElement(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    var obj = new JSONObject();
                    foreach (JsonProperty property in element.EnumerateObject()) obj[property.Name] = FromElement(property.Value);
                    return obj;
                case JsonValueKind.Array:
                    var array = new JSONArray();
                    foreach (JsonElement item in element.EnumerateArray()) array.Add(FromElement(item));
                    return array;
                case JsonValueKind.String:
                    return new JSONString(element.GetString());
                case JsonValueKind.Number:
                    return new JSONNumber(element.GetDouble());
                case JsonValueKind.True:
                    return new JSONBool(true);
                case JsonValueKind.False:
                    return new JSONBool(false);
                default:
                    return JSONNull.CreateOrGet();
            }
        }

        private static bool IsNullNode(object o) => o is null || o is JSONNull;
        public static implicit operator string(JSONNode d) => IsNullNode(d) ? null : d.Value;

        // A node equals null when it is missing or a JSON null; a leaf node equals a string with the same text.
        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (IsNullNode(a) || IsNullNode(b)) return IsNullNode(a) && IsNullNode(b);
            if (b is string s) return a.IsLeaf && a.Value == s;
            return b is JSONNode n && a.IsLeaf && n.Tag == a.Tag && n.Value == a.Value;
        }

        public static bool operator !=(JSONNode a, object b) => !(a == b);

        public static bool operator ==(JSONNode a, string b) => a == (object)b;

        public static bool operator !=(JSONNode a, string b) => !(a == (object)b);

        private bool IsLeaf => Tag == JSONNodeType.String || Tag == JSONNodeType.Number || Tag == JSONNodeType.Boolean;

        /// <summary>
        /// Two leaf nodes with the same tag and text are equal here, while SimpleJSON's Equals
        /// compares references, so there two separate nodes with the same text are unequal.
        /// </summary>
        public override bool Equals(object obj) => this == obj;

        public override int GetHashCode() => IsLeaf ? Value.GetHashCode() : base.GetHashCode();
    }

    public class JSONObject : JSONNode
    {
        private readonly OrderedDictionary<string, JSONNode> m_Dict = new OrderedDictionary<string, JSONNode>();

        public override JSONNodeType Tag => JSONNodeType.Object;

        public override JSONNode this[string aKey]
        {
            // A missing or null key gives null here; SimpleJSON instead returns a lazy placeholder
            // node that compares equal to null and can be assigned through to create the key.
            get => aKey != null && m_Dict.TryGetValue(aKey, out JSONNode node) ? node : null;
            set => m_Dict[aKey ?? ""] = value ?? JSONNull.CreateOrGet();
        }

        public override JSONNode this[int aIndex]
        {
            get => aIndex >= 0 && aIndex < m_Dict.Count ? m_Dict.GetAt(aIndex).Value : null;
            set
            {
                if (aIndex >= 0 && aIndex < m_Dict.Count) m_Dict.SetAt(aIndex, value ?? JSONNull.CreateOrGet());
            }
        }

        // An item added without a key gets a fresh unique one.
        public override void Add(string aKey, JSONNode aItem)
        {
            if (aKey == null) aKey = Guid.NewGuid().ToString();
            this[aKey] = aItem;
        }

        public override IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator() => m_Dict.GetEnumerator();

        internal override void WriteTo(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            foreach (KeyValuePair<string, JSONNode> pair in m_Dict)
            {
                writer.WritePropertyName(pair.Key);
                pair.Value.WriteTo(writer);
            }
            writer.WriteEndObject();
        }
    }

    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> m_List = new List<JSONNode>();

        public override JSONNodeType Tag => JSONNodeType.Array;

        // Setting an index past the end appends.
        public override JSONNode this[int aIndex]
        {
            // An index out of range gives null here, where SimpleJSON gives a lazy placeholder
            // node that compares equal to null; the setter appends on any index out of range,
            // negative ones included, as SimpleJSON does.
            get => aIndex >= 0 && aIndex < m_List.Count ? m_List[aIndex] : null;
            set
            {
                value = value ?? JSONNull.CreateOrGet();
                if (aIndex >= 0 && aIndex < m_List.Count) m_List[aIndex] = value;
                else m_List.Add(value);
            }
        }

        public override JSONNode this[string aKey]
        {
            get => null;
            set => m_List.Add(value ?? JSONNull.CreateOrGet());
        }

        public override void Add(string aKey, JSONNode aItem) => m_List.Add(aItem ?? JSONNull.CreateOrGet());

        public override IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            foreach (JSONNode node in m_List) yield return new KeyValuePair<string, JSONNode>(string.Empty, node);
        }

        internal override void WriteTo(Utf8JsonWriter writer)
        {
            writer.WriteStartArray();
            foreach (JSONNode node in m_List) node.WriteTo(writer);
            writer.WriteEndArray();
        }
    }

    public class JSONString : JSONNode
    {
        private string m_Data;

        public JSONString(string aData)
        {
            m_Data = aData ?? "";
        }

        public override JSONNodeType Tag => JSONNodeType.String;

        public override string Value
        {
            get => m_Data;
            set => m_Data = value ?? "";
        }

        internal override void WriteTo(Utf8JsonWriter writer) => writer.WriteStringValue(m_Data);
    }

    public class JSONNumber : JSONNode
    {
        private double m_Data;

        public JSONNumber(double aData)
        {
            m_Data = aData;
        }

        public override JSONNodeType Tag => JSONNodeType.Number;

        public override string Value
        {
            get => m_Data.ToString("R", CultureInfo.InvariantCulture);
            set
            {
                if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double v)) m_Data = v;
            }
        }

        internal override void WriteTo(Utf8JsonWriter writer) => writer.WriteNumberValue(m_Data);
    }

    public class JSONBool : JSONNode
    {
        private bool m_Data;

        public JSONBool(bool aData)
        {
            m_Data = aData;
        }

        public override JSONNodeType Tag => JSONNodeType.Boolean;

        public override string Value
        {
            get => m_Data ? "true" : "false";
            set
            {
                if (bool.TryParse(value, out bool v)) m_Data = v;
            }
        }

        internal override void WriteTo(Utf8JsonWriter writer) => writer.WriteBooleanValue(m_Data);
    }

    public class JSONNull : JSONNode
    {
        private static readonly JSONNull s_Instance = new JSONNull();

        public static JSONNull CreateOrGet() => s_Instance;

        public override JSONNodeType Tag => JSONNodeType.NullValue;

        public override string Value => "null";

        internal override void WriteTo(Utf8JsonWriter writer) => writer.WriteNullValue();
    }
}
