// Stand-in for Unity's UnityEngine.PlayerPrefs (outside code, not available here): kept in <DataFolder>/playerprefs.json.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly object gate = new object();
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.DataFolder, "playerprefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (values == null || loadedFrom != path)
                {
                    values = Read(path);
                    loadedFrom = path;
                }
                return values;
            }
        }

        static Dictionary<string, object> Read(string path)
        {
            var result = new Dictionary<string, object>();
            if (!File.Exists(path)) return result;
            try
            {
                using var doc = JsonDocument.Parse(File.ReadAllText(path));
                foreach (var entry in doc.RootElement.EnumerateObject())
                {
                    foreach (var typed in entry.Value.EnumerateObject())
                    {
                        if (typed.Name == "int") result[entry.Name] = typed.Value.GetInt32();
                        else if (typed.Name == "float") result[entry.Name] = typed.Value.GetSingle();
                        else if (typed.Name == "string") result[entry.Name] = typed.Value.GetString();
                    }
                }
            }
            catch (System.Exception e)
            {
                System.Console.Error.WriteLine("PlayerPrefs: cannot read " + path + ": " + e.Message);
            }
            return result;
        }

        static void Write()
        {
            string path = FilePath;
            try { WriteFile(path); }
            catch (System.Exception e) when (e is IOException || e is System.UnauthorizedAccessException) { System.Console.Error.WriteLine("PlayerPrefs: cannot write " + path + ": " + e.Message); }
        }

        static void WriteFile(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var stream = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    w.WriteStartObject();
                    foreach (var pair in values)
                    {
                        w.WriteStartObject(pair.Key);
                        switch (pair.Value)
                        {
                            case int i: w.WriteNumber("int", i); break;
                            case float f: w.WriteNumber("float", f); break;
                            default: w.WriteString("string", (string)pair.Value); break;
                        }
                        w.WriteEndObject();
                    }
                    w.WriteEndObject();
                }
                string tmp = path + ".tmp";
                File.WriteAllBytes(tmp, stream.ToArray());
                File.Move(tmp, path, true);
            }
        }

        static void Set(string key, object value)
        {
            lock (gate)
            {
                Values[key] = value;
                // Each change is written to the file at once in this stub, whereas Unity holds
                // changes in memory until Save or a normal quit.
                Write();
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            lock (gate)
                return Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? string.Empty);

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);

        public static bool HasKey(string key)
        {
            lock (gate) return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            lock (gate)
            {
                if (Values.Remove(key)) Write();
            }
        }

        public static void DeleteAll()
        {
            lock (gate)
            {
                Values.Clear();
                Write();
            }
        }

        public static void Save()
        {
            lock (gate)
            {
                var _ = Values;
                Write();
            }
        }
    }
}
