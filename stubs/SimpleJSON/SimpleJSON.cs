// A small working replacement for fgl.SimpleJSON, outside code that no registry serves: only the
// members that the game's files call. JSON text is read and written by System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace fgl.SimpleJSON
{
    /// <summary>
    /// A value node. A node read under a key that is not there is stored under that key once it
    /// is given a value or an element.
    /// </summary>
    public class JSONNode
    {
        private JSONNode _parent;
        private string _key;
        private string _value;
        private JsonValueKind _kind = JsonValueKind.Null;

        public JSONNode()
        {
        }

        private JSONNode(JSONNode parent, string key)
        {
            _parent = parent;
            _key = key;
        }

        private JSONNode(string value, JsonValueKind kind)
        {
            _value = value;
            _kind = kind;
        }

        public virtual JSONNode this[string key]
        {
            get { return new JSONNode(this, key); }
            set
            {
                JSONClass node = new JSONClass();
                Attach(node);
                node[key] = value;
            }
        }

        public virtual JSONNode this[int index]
        {
            get { return new JSONNode(); }
            set
            {
                JSONArray node = new JSONArray();
                Attach(node);
                node[index] = value;
            }
        }

        public int AsInt
        {
            get
            {
                int value;
                int.TryParse(_value, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
                return value;
            }
            set { SetValue(value.ToString(CultureInfo.InvariantCulture), JsonValueKind.Number); }
        }

        public float AsFloat
        {
            get
            {
                float value;
                float.TryParse(_value, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                return value;
            }
            set { SetValue(value.ToString(CultureInfo.InvariantCulture), JsonValueKind.Number); }
        }

        public bool AsBool
        {
            get
            {
                bool value;
                bool.TryParse(_value, out value);
                return value;
            }
            set { SetValue(value ? "true" : "false", value ? JsonValueKind.True : JsonValueKind.False); }
        }

        public JSONArray AsArray
        {
            get { return this as JSONArray ?? new JSONArray(); }
        }

        public static implicit operator JSONNode(string value)
        {
            return new JSONNode(value, JsonValueKind.String);
        }

        private void SetValue(string value, JsonValueKind kind)
        {
            _value = value;
            _kind = kind;
            Attach(this);
        }

        private void Attach(JSONNode node)
        {
            JSONNode parent = _parent;
            _parent = null;
            if (parent != null)
                parent[_key] = node;
        }

        internal virtual void WriteTo(Utf8JsonWriter writer)
        {
            if (_kind == JsonValueKind.String)
                writer.WriteStringValue(_value);
            else if (_kind == JsonValueKind.Null)
                writer.WriteNullValue();
            else
                writer.WriteRawValue(_value);
        }

        public override string ToString()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
                    WriteTo(writer);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        internal static JSONNode FromElement(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONClass node = new JSONClass();
                    foreach (JsonProperty property in element.EnumerateObject())
                        node[property.Name] = FromElement(property.Value);
                    return node;
                case JsonValueKind.Array:
                    JSONArray array = new JSONArray();
                    foreach (JsonElement item in element.EnumerateArray())
                        array[-1] = FromElement(item);
                    return array;
                case JsonValueKind.String:
                    return new JSONNode(element.GetString(), JsonValueKind.String);
                default:
                    return new JSONNode(element.GetRawText(), element.ValueKind);
            }
        }
    }

    public class JSONClass : JSONNode
    {
        private Dictionary<string, JSONNode> _children = new Dictionary<string, JSONNode>();

        public override JSONNode this[string key]
        {
            get
            {
                JSONNode child;
                if (_children.TryGetValue(key, out child))
                    return child;
                return base[key];
            }
            set { _children[key] = value; }
        }

        internal override void WriteTo(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            foreach (KeyValuePair<string, JSONNode> child in _children)
            {
                writer.WritePropertyName(child.Key);
                child.Value.WriteTo(writer);
            }
            writer.WriteEndObject();
        }
    }

    public class JSONArray : JSONNode
    {
        private List<JSONNode> _items = new List<JSONNode>();

        public int Count { get { return _items.Count; } }

        /// <summary>
        /// Setting an index outside the array, such as -1, appends.
        /// </summary>
        public override JSONNode this[int index]
        {
            get
            {
                if (index < 0 || index >= _items.Count)
                    return base[index];
                return _items[index];
            }
            set
            {
                if (index < 0 || index >= _items.Count)
                    _items.Add(value);
                else
                    _items[index] = value;
            }
        }

        internal override void WriteTo(Utf8JsonWriter writer)
        {
            writer.WriteStartArray();
            foreach (JSONNode item in _items)
                item.WriteTo(writer);
            writer.WriteEndArray();
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            using (JsonDocument document = JsonDocument.Parse(text))
                return JSONNode.FromElement(document.RootElement);
        }
    }
}
