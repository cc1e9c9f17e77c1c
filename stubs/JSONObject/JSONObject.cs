// Stand-in for the JSONObject library (global namespace): build, serialize and parse, as
// FacebookModel and ConfigUtilityClient use it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }
    public Type type = Type.NULL;
    public List<JSONObject> list = new List<JSONObject>();
    public List<string> keys = new List<string>();
    public string str;
    public double n;
    public long i;
    public bool b;
    public bool useInt;

    public JSONObject() { }
    public JSONObject(Type t) { type = t; }
    public JSONObject(string json)
    {
        try
        {
            using (var doc = JsonDocument.Parse(json)) From(doc.RootElement);
        }
        catch (JsonException) { type = Type.NULL; }
    }
    void From(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                type = Type.OBJECT;
                foreach (var p in e.EnumerateObject()) { var c = new JSONObject(); c.From(p.Value); keys.Add(p.Name); list.Add(c); }
                break;
            case JsonValueKind.Array:
                type = Type.ARRAY;
                foreach (var item in e.EnumerateArray()) { var c = new JSONObject(); c.From(item); list.Add(c); }
                break;
            case JsonValueKind.String: type = Type.STRING; str = e.GetString(); break;
            case JsonValueKind.Number:
                type = Type.NUMBER; n = e.GetDouble(); i = (long)n;
                useInt = e.TryGetInt64(out var li); if (useInt) i = li;
                break;
            case JsonValueKind.True: case JsonValueKind.False: type = Type.BOOL; b = e.GetBoolean(); break;
            default: type = Type.NULL; break;
        }
    }

    public bool IsNumber { get { return type == Type.NUMBER; } }
    public bool IsObject { get { return type == Type.OBJECT; } }

    public void Add(JSONObject obj)
    {
        if (type != Type.ARRAY) { type = Type.ARRAY; list.Clear(); keys.Clear(); }
        list.Add(obj);
    }
    public void AddField(string name, JSONObject obj)
    {
        if (type != Type.OBJECT) { type = Type.OBJECT; list.Clear(); keys.Clear(); }
        keys.Add(name); list.Add(obj ?? new JSONObject());
    }
    public void AddField(string name, string val) { AddField(name, new JSONObject(Type.STRING) { str = val }); }
    public void AddField(string name, int val) { AddField(name, new JSONObject(Type.NUMBER) { n = val, i = val, useInt = true }); }
    public bool HasField(string name) { return type == Type.OBJECT && keys.Contains(name); }
    public JSONObject GetField(string name)
    {
        if (type != Type.OBJECT) return null;
        int idx = keys.IndexOf(name);
        return idx < 0 ? null : list[idx];
    }

    public override string ToString()
    {
        var sb = new StringBuilder();
        Write(sb);
        return sb.ToString();
    }
    void Write(StringBuilder sb)
    {
        switch (type)
        {
            case Type.OBJECT:
                sb.Append('{');
                for (int k = 0; k < list.Count; k++) { if (k > 0) sb.Append(','); sb.Append(JsonSerializer.Serialize(keys[k])).Append(':'); list[k].Write(sb); }
                sb.Append('}');
                break;
            case Type.ARRAY:
                sb.Append('[');
                for (int k = 0; k < list.Count; k++) { if (k > 0) sb.Append(','); list[k].Write(sb); }
                sb.Append(']');
                break;
            case Type.STRING: sb.Append(JsonSerializer.Serialize(str ?? "")); break;
            case Type.NUMBER: sb.Append(useInt ? i.ToString(CultureInfo.InvariantCulture) : n.ToString("R", CultureInfo.InvariantCulture)); break;
            case Type.BOOL: sb.Append(b ? "true" : "false"); break;
            default: sb.Append("null"); break;
        }
    }
}
