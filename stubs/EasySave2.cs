// Stand-in for the Easy Save 2 plug-in (ES2, ES2Writer, ES2Reader): a real save file per path under
// Application.persistentDataPath, values by tag ("file?tag=name"), one JSON line a saved value.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using UnityEngine;

public static class ES2
{
    // One saved file: its tags with their JSON text, and the length of the file as last read or written.
    class SaveFile
    {
        public Dictionary<string, string> values = new Dictionary<string, string>();
        public long length = -1;
    }

    static readonly Dictionary<string, SaveFile> files = new Dictionary<string, SaveFile>();

    // Fields, public or not, and no properties: values are written as their fields, as the game's structs hold them.
    static readonly JsonSerializerOptions options = new JsonSerializerOptions
    {
        IncludeFields = true,
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
        TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } },
    };

    static void FieldsOnly(JsonTypeInfo info)
    {
        if (info.Kind != JsonTypeInfoKind.Object) return;
        foreach (var p in info.Properties.Where(p => !(p.AttributeProvider is FieldInfo)).ToList())
            info.Properties.Remove(p);
        if (info.CreateObject == null && info.Type.IsClass && !info.Type.IsAbstract)
        {
            var type = info.Type;
            info.CreateObject = () => RuntimeHelpers.GetUninitializedObject(type);
        }
    }

    static void Split(string path, out string file, out string tag)
    {
        int q = path.IndexOf("?tag=", StringComparison.Ordinal);
        file = q < 0 ? path : path.Substring(0, q);
        // Everything after "?tag=" becomes the tag here, so other Easy Save path parameters such
        // as encrypt are not read as options but end up in the tag name, unlike Easy Save 2, which
        // parses them.
        tag = q < 0 ? "" : path.Substring(q + 5);
        file = Path.GetFullPath(Path.Combine(Application.persistentDataPath, file));
    }

    static SaveFile Open(string file)
    {
        SaveFile f;
        if (!files.TryGetValue(file, out f)) files[file] = f = new SaveFile();
        if (!File.Exists(file))
        {
            f.values.Clear();
            f.length = -1;
            return f;
        }
        long length = new FileInfo(file).Length;
        if (length == f.length) return f;
        f.values.Clear();
        int lines = 0;
        foreach (string line in File.ReadAllLines(file))
        {
            int tab = line.IndexOf('\t');
            if (tab < 0) continue;
            lines++;
            string tag = line.Substring(0, tab), json = line.Substring(tab + 1);
            if (json.Length == 0) f.values.Remove(tag);
            else f.values[tag] = json;
        }
        f.length = length;
        if (lines > 2 * f.values.Count + 100) Rewrite(file, f);
        return f;
    }

    static void Rewrite(string file, SaveFile f)
    {
        File.WriteAllLines(file, f.values.Select(kv => kv.Key + "\t" + kv.Value));
        f.length = new FileInfo(file).Length;
    }

    static void Append(string file, SaveFile f, string tag, string json)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.AppendAllText(file, tag + "\t" + json + "\n");
        f.length = new FileInfo(file).Length;
    }

    static MethodInfo Hook(Type type, string name, Type parameter)
    {
        return type.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { parameter }, null);
    }

    internal static JsonNode ToNode(object value, Type type)
    {
        if (value != null && Hook(value.GetType(), "Write", typeof(ES2Writer)) != null)
        {
            var writer = new ES2Writer();
            Hook(value.GetType(), "Write", typeof(ES2Writer)).Invoke(value, new object[] { writer });
            return writer.values;
        }
        return JsonSerializer.SerializeToNode(value, type, options);
    }

    internal static object FromNode(JsonNode node, Type type)
    {
        MethodInfo read = Hook(type, "Read", typeof(ES2Reader));
        if (read != null)
        {
            object value = Activator.CreateInstance(type, true);
            read.Invoke(value, new object[] { new ES2Reader((JsonArray)node) });
            return value;
        }
        return node == null ? null : node.Deserialize(type, options);
    }

    static JsonNode Stored(string path)
    {
        string file, tag;
        Split(path, out file, out tag);
        string json;
        if (!Open(file).values.TryGetValue(tag, out json))
            throw new InvalidOperationException("ES2: no data saved at " + path);
        return JsonNode.Parse(json);
    }

    public static void Save<T>(T value, string path)
    {
        string file, tag;
        Split(path, out file, out tag);
        string json = ToNode(value, typeof(T))?.ToJsonString(options) ?? "null";
        SaveFile f = Open(file);
        f.values[tag] = json;
        Append(file, f, tag, json);
    }

    public static T Load<T>(string path)
    {
        return (T)FromNode(Stored(path), typeof(T));
    }

    public static List<T> LoadList<T>(string path)
    {
        return Load<List<T>>(path);
    }

    public static HashSet<T> LoadHashSet<T>(string path)
    {
        return Load<HashSet<T>>(path);
    }

    public static Dictionary<TKey, TValue> LoadDictionary<TKey, TValue>(string path)
    {
        return Load<Dictionary<TKey, TValue>>(path);
    }

    public static bool Exists(string path)
    {
        string file, tag;
        Split(path, out file, out tag);
        if (!File.Exists(file)) return false;
        return tag.Length == 0 || Open(file).values.ContainsKey(tag);
    }

    public static void Delete(string path)
    {
        string file, tag;
        Split(path, out file, out tag);
        if (tag.Length == 0)
        {
            if (File.Exists(file)) File.Delete(file);
            files.Remove(file);
            return;
        }
        SaveFile f = Open(file);
        if (f.values.Remove(tag)) Append(file, f, tag, "");
    }

    public static string[] GetTags(string path)
    {
        string file, tag;
        Split(path, out file, out tag);
        return Open(file).values.Keys.ToArray();
    }
}

// What a class with Write(ES2Writer) writes: an untagged sequence of values.
public class ES2Writer
{
    internal JsonArray values = new JsonArray();

    public void Write<T>(T value)
    {
        values.Add(ES2.ToNode(value, typeof(T)));
    }
}

// Reads back, in order, what Write(ES2Writer) wrote.
public class ES2Reader
{
    readonly JsonArray values;
    int next;

    internal ES2Reader(JsonArray values)
    {
        this.values = values;
    }

    public T Read<T>()
    {
        return (T)ES2.FromNode(values[next++], typeof(T));
    }

    public List<T> ReadList<T>()
    {
        return Read<List<T>>();
    }
}
