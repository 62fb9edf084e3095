// Stand-in for Unity's PlayerPrefs (a file under persistentDataPath), JsonUtility (public and [SerializeField]
// fields of [Serializable] classes), Resources (text files beside the game's assembly) and WWW (file:// only, with an
// error where the file is missing; there is no network here, so any other address answers a blank placeholder texture).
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
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Store Data
        {
            get
            {
                string path = FilePath;
                if (store == null || loadedFrom != path)
                {
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                    loadedFrom = path;
                }
                return store;
            }
        }

        static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));

        public static int GetInt(string key, int defaultValue) => Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static int GetInt(string key) => GetInt(key, 0);
        public static float GetFloat(string key, float defaultValue) => Data.floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0);
        public static string GetString(string key, string defaultValue) => Data.strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static string GetString(string key) => GetString(key, string.Empty);
        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
        /// <summary>
        /// Every Set writes the whole file at once; Unity keeps changes in memory until
        /// PlayerPrefs.Save or a normal quit writes them.
        /// </summary>
        public static void SetInt(string key, int value) { Data.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Data.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Data.strings[key] = value; Save(); }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            using JsonDocument doc = JsonDocument.Parse(json);
            return (T)Read(doc.RootElement, typeof(T), null);
        }

        public static string ToJson(object obj)
        {
            var sb = new StringBuilder();
            Write(sb, obj, obj.GetType());
            return sb.ToString();
        }

        static object New(Type t) => t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
            ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) yield return f;
        }

        static object Read(JsonElement e, Type t, object current)
        {
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : current;
            if (t == typeof(int)) return e.GetInt32();
            if (t == typeof(long)) return e.GetInt64();
            if (t == typeof(float)) return e.GetSingle();
            if (t == typeof(double)) return e.GetDouble();
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetInt32() != 0);
            if (t.IsEnum) return Enum.ToObject(t, e.GetInt32());
            if (t.IsArray)
            {
                if (e.ValueKind != JsonValueKind.Array) return current;
                Type et = t.GetElementType();
                Array a = Array.CreateInstance(et, e.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in e.EnumerateArray()) a.SetValue(Read(item, et, null), i++);
                return a;
            }
            if (e.ValueKind != JsonValueKind.Object) return current;
            object o = current ?? New(t);
            foreach (FieldInfo f in Fields(t))
                if (e.TryGetProperty(f.Name, out JsonElement v)) f.SetValue(o, Read(v, f.FieldType, f.GetValue(o)));
            return o;
        }

        static void Write(StringBuilder sb, object v, Type t)
        {
            if (t == typeof(string)) sb.Append(JsonSerializer.Serialize((string)v ?? string.Empty));
            else if (t == typeof(bool)) sb.Append((bool)v ? "true" : "false");
            else if (t.IsEnum) sb.Append(Convert.ToInt32(v));
            else if (t.IsPrimitive) sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture));
            else if (t.IsArray)
            {
                sb.Append('[');
                if (v != null)
                {
                    int i = 0;
                    foreach (object item in (Array)v) { if (i++ > 0) sb.Append(','); Write(sb, item, t.GetElementType()); }
                }
                sb.Append(']');
            }
            else
            {
                v ??= New(t);
                sb.Append('{');
                int i = 0;
                foreach (FieldInfo f in Fields(t))
                {
                    if (i++ > 0) sb.Append(',');
                    sb.Append('"').Append(f.Name).Append("\":");
                    Write(sb, f.GetValue(v), f.FieldType);
                }
                sb.Append('}');
            }
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public override string ToString() => text;
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            // Only .json and .txt files load, as TextAssets; Unity's Resources.Load also loads
            // textures, prefabs and other assets.
            foreach (string ext in new[] { ".json", ".txt" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
            }
            return null;
        }
    }

    public class WWW : IEnumerator, IDisposable
    {
        public string url { get; }
        public Texture2D texture { get; }
        public string error { get; }
        /// <summary>
        /// Always true, and MoveNext below ends at once, so a yield on this object never waits; in
        /// Unity both wait for the download to finish.
        /// </summary>
        public bool isDone => true;

        public WWW(string url)
        {
            this.url = url;
            texture = new Texture2D(1, 1) { name = url };
            if (url.StartsWith("file://") && File.Exists(url.Substring(7))) texture.bytes = File.ReadAllBytes(url.Substring(7));
            else if (url.StartsWith("file://")) error = "Couldn't open file " + url.Substring(7);
        }

        public void Dispose() { }

        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => false;
        void IEnumerator.Reset() { }
    }
}
