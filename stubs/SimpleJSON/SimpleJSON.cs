// Stand-in for SimpleJSON: a JSON tree with the semantics the callers rely on. A missing key gives a
// node that == null and reads as a null string, 0, or an empty array; AsInt, AsFloat, AsArray,
// Count and Value; ToString writes JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
    public abstract class JSONNode : IEnumerable<JSONNode>
    {
        public virtual JSONNode this[int index] { get { return new JSONLazyCreator(); } set { } }
        public virtual JSONNode this[string key] { get { return new JSONLazyCreator(); } set { } }
        public virtual string Value { get { return ""; } set { } }
        public virtual int Count { get { return 0; } }
        public virtual void Add(JSONNode item) { Add("", item); }
        public virtual void Add(string key, JSONNode item) { }
        public virtual IEnumerable<JSONNode> Children { get { yield break; } }
        public IEnumerator<JSONNode> GetEnumerator() { return Children.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public virtual int AsInt
        {
            get { int i; if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i; double d; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0; }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }
        public virtual float AsFloat
        {
            get { float f; return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f; }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }
        public virtual double AsDouble
        {
            get { double f; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0; }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }
        public virtual bool AsBool
        {
            get { bool b; return bool.TryParse(Value, out b) ? b : !string.IsNullOrEmpty(Value); }
            set { Value = value ? "true" : "false"; }
        }
        public virtual JSONArray AsArray { get { return this as JSONArray; } }
        public virtual JSONClass AsObject { get { return this as JSONClass; } }

        public static implicit operator JSONNode(string s) { return new JSONData(s); }
        public static implicit operator string(JSONNode d) { return d is null ? null : d.Value; }
        public static bool operator ==(JSONNode a, object b)
        {
            if (b == null && (a is null || a is JSONLazyCreator)) return true;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public abstract void Write(StringBuilder sb);
        public override string ToString() { var sb = new StringBuilder(); Write(sb); return sb.ToString(); }
        public static string Escape(string s) { return JsonSerializer.Serialize(s ?? ""); }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> list = new List<JSONNode>();
        public override JSONNode this[int index]
        {
            get { return index < 0 || index >= list.Count ? new JSONLazyCreator() : list[index]; }
            set { if (index < 0 || index >= list.Count) list.Add(value); else list[index] = value; }
        }
        public override JSONNode this[string key] { get { return new JSONLazyCreator(); } set { list.Add(value); } }
        public override int Count { get { return list.Count; } }
        public override void Add(string key, JSONNode item) { list.Add(item); }
        public override IEnumerable<JSONNode> Children { get { return list; } }
        public override void Write(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < list.Count; i++) { if (i > 0) sb.Append(','); list[i].Write(sb); }
            sb.Append(']');
        }
    }

    public class JSONClass : JSONNode
    {
        readonly Dictionary<string, JSONNode> dict = new Dictionary<string, JSONNode>();
        public override JSONNode this[string key]
        {
            get { JSONNode n; return dict.TryGetValue(key, out n) ? n : new JSONLazyCreator(); }
            set { dict[key] = value; }
        }
        public override JSONNode this[int index]
        {
            get { return index < 0 || index >= dict.Count ? new JSONLazyCreator() : dict.ElementAt(index).Value; }
            // Setting by index does nothing in this stub, whereas SimpleJSON replaces the value
            // stored at that position.
            set { }
        }
        public override int Count { get { return dict.Count; } }
        public override void Add(string key, JSONNode item) { dict[string.IsNullOrEmpty(key) ? Guid.NewGuid().ToString() : key] = item; }
        public override IEnumerable<JSONNode> Children { get { return dict.Values; } }
        public IEnumerable<string> Keys { get { return dict.Keys; } }
        public override void Write(StringBuilder sb)
        {
            sb.Append('{');
            bool first = true;
            foreach (var kv in dict) { if (!first) sb.Append(','); first = false; sb.Append(Escape(kv.Key)).Append(':'); kv.Value.Write(sb); }
            sb.Append('}');
        }
    }

    public class JSONData : JSONNode
    {
        string data;
        internal bool quoted = true;
        public JSONData(string v) { data = v; }
        public JSONData(float v) { AsFloat = v; quoted = false; }
        public JSONData(double v) { AsDouble = v; quoted = false; }
        public JSONData(bool v) { AsBool = v; quoted = false; }
        public JSONData(int v) { AsInt = v; quoted = false; }
        public override string Value { get { return data; } set { data = value; } }
        public override void Write(StringBuilder sb) { sb.Append(quoted ? Escape(data) : data); }
    }

    /// <summary>What a missing key or index gives: == null, a null string, 0, and an empty array.</summary>
    public class JSONLazyCreator : JSONNode
    {
        /// <summary>
        /// Setting a value or key through a missing node does nothing here, so N["a"]["b"] = x with
        /// no "a" is lost; in SimpleJSON the lazy node creates "a" in its parent.
        /// </summary>
        public override string Value { get { return null; } set { } }
        /// <summary>
        /// A new, detached array each time, so items added to it are lost; in SimpleJSON the lazy
        /// node stores the new array under the missing key.
        /// </summary>
        public override JSONArray AsArray { get { return new JSONArray(); } }
        public override JSONClass AsObject { get { return new JSONClass(); } }
        public override void Write(StringBuilder sb) { sb.Append("null"); }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            using (var doc = JsonDocument.Parse(aJSON, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
                return Convert(doc.RootElement);
        }
        static JSONNode Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var o = new JSONClass();
                    foreach (var p in e.EnumerateObject()) o[p.Name] = Convert(p.Value);
                    return o;
                case JsonValueKind.Array:
                    var a = new JSONArray();
                    foreach (var item in e.EnumerateArray()) a.Add(Convert(item));
                    return a;
                case JsonValueKind.String: return new JSONData(e.GetString());
                case JsonValueKind.Null: return new JSONData("null") { quoted = false };
                default: return new JSONData(e.GetRawText()) { quoted = false };
            }
        }
    }
}
