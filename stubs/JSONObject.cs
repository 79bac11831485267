// Stand-in for the JSONObject plug-in (JSONObject, JSONTemplates): a small JSON tree, printed by System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public Type type = Type.NULL;
    public List<JSONObject> list = new List<JSONObject>();
    public List<string> keys = new List<string>();
    public string str;
    public float n;
    public bool b;

    public static JSONObject Create()
    {
        return new JSONObject();
    }

    internal static JSONObject Create(float value)
    {
        return new JSONObject { type = Type.NUMBER, n = value };
    }

    public void Add(JSONObject value)
    {
        if (type != Type.ARRAY)
        {
            type = Type.ARRAY;
            keys.Clear();
            list.Clear();
        }
        list.Add(value);
    }

    public void Add(string value)
    {
        Add(new JSONObject { type = Type.STRING, str = value });
    }

    public void AddField(string name, JSONObject value)
    {
        if (type != Type.OBJECT)
        {
            type = Type.OBJECT;
            keys.Clear();
            list.Clear();
        }
        keys.Add(name);
        list.Add(value);
    }

    public void AddField(string name, int value)
    {
        AddField(name, Create(value));
    }

    public bool HasField(string name)
    {
        return type == Type.OBJECT && keys.Contains(name);
    }

    public JSONObject GetField(string name)
    {
        int i = type == Type.OBJECT ? keys.IndexOf(name) : -1;
        return i < 0 ? null : list[i];
    }

    JsonNode ToNode()
    {
        switch (type)
        {
            case Type.STRING: return JsonValue.Create(str);
            case Type.NUMBER: return JsonValue.Create(n);
            case Type.BOOL: return JsonValue.Create(b);
            case Type.ARRAY: return new JsonArray(list.Select(o => o?.ToNode()).ToArray());
            case Type.OBJECT:
                var o = new JsonObject();
                for (int i = 0; i < keys.Count; i++) o[keys[i]] = list[i]?.ToNode();
                return o;
            default: return null;
        }
    }

    public string Print(bool pretty = false)
    {
        JsonNode node = ToNode();
        return node == null ? "null" : node.ToJsonString(new JsonSerializerOptions { WriteIndented = pretty });
    }

    public override string ToString()
    {
        return Print();
    }
}

public static class JSONTemplates
{
    // Keyframes of a curve as an array of {time, value} objects.
    public static JSONObject FromAnimationCurve(AnimationCurve curve)
    {
        var keys = JSONObject.Create();
        keys.type = JSONObject.Type.ARRAY;
        foreach (Keyframe k in curve.keys)
        {
            var key = JSONObject.Create();
            key.AddField("time", JSONObject.Create(k.time));
            key.AddField("value", JSONObject.Create(k.value));
            keys.Add(key);
        }
        return keys;
    }

    public static AnimationCurve ToAnimationCurve(JSONObject keys)
    {
        return new AnimationCurve(keys.list.Select(k => new Keyframe(k.GetField("time").n, k.GetField("value").n)).ToArray());
    }
}
