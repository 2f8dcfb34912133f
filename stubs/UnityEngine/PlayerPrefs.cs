// Stand-in for Unity's engine (an engine is not rebuilt): PlayerPrefs kept in PlayerPrefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using LitJson;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly object sync = new object();
        private static Dictionary<string, object> values;
        private static string loadedFrom;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        // Read lazily, and again when persistentDataPath points somewhere else.
        private static Dictionary<string, object> Values()
        {
            string path = FilePath;
            if (values != null && loadedFrom == path)
            {
                return values;
            }
            values = new Dictionary<string, object>();
            loadedFrom = path;
            if (!File.Exists(path))
            {
                return values;
            }
            try
            {
                JsonData root = JsonMapper.ToObject(File.ReadAllText(path, Encoding.UTF8));
                foreach (string section in new[] { "ints", "floats", "strings" })
                {
                    if (!root.ContainsKey(section))
                    {
                        continue;
                    }
                    JsonData group = root[section];
                    foreach (string key in group.Keys)
                    {
                        JsonData v = group[key];
                        if (section == "ints")
                        {
                            values[key] = v.IsLong ? (int)(long)v : (int)v;
                        }
                        else if (section == "floats")
                        {
                            values[key] = v.IsDouble ? (float)(double)v : v.IsLong ? (float)(long)v : (float)(int)v;
                        }
                        else
                        {
                            values[key] = (string)v;
                        }
                    }
                }
            }
            catch (JsonException e)
            {
                Debug.LogWarning("PlayerPrefs file unreadable, starting empty: " + e.Message);
            }
            return values;
        }

        private static T Get<T>(string key, T defaultValue)
        {
            lock (sync)
            {
                object v;
                if (Values().TryGetValue(key, out v) && v is T)
                {
                    return (T)v;
                }
                return defaultValue;
            }
        }

        private static void Set(string key, object value)
        {
            lock (sync)
            {
                Values()[key] = value;
                // Each change is written to the file at once here, unlike Unity, which keeps
                // changes in memory until Save is called or the application quits.
                Write();
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Get(key, defaultValue);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Get(key, defaultValue);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static bool HasKey(string key)
        {
            lock (sync)
            {
                return Values().ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (sync)
            {
                Values().Remove(key);
                Write();
            }
        }

        public static void DeleteAll()
        {
            lock (sync)
            {
                Values().Clear();
                Write();
            }
        }

        public static void Save()
        {
            lock (sync)
            {
                Values();
                Write();
            }
        }

        private static void Write()
        {
            StringBuilder sb = new StringBuilder();
            JsonWriter w = new JsonWriter(sb);
            w.PrettyPrint = true;
            w.WriteObjectStart();
            foreach (string section in new[] { "ints", "floats", "strings" })
            {
                w.WritePropertyName(section);
                w.WriteObjectStart();
                foreach (KeyValuePair<string, object> entry in values)
                {
                    if (section == "ints" && entry.Value is int)
                    {
                        w.WritePropertyName(entry.Key);
                        w.Write((int)entry.Value);
                    }
                    else if (section == "floats" && entry.Value is float)
                    {
                        w.WritePropertyName(entry.Key);
                        w.Write(double.Parse(((float)entry.Value).ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
                    }
                    else if (section == "strings" && entry.Value is string)
                    {
                        w.WritePropertyName(entry.Key);
                        w.Write((string)entry.Value);
                    }
                }
                w.WriteObjectEnd();
            }
            w.WriteObjectEnd();
            File.WriteAllText(loadedFrom, sb.ToString(), new UTF8Encoding(false));
        }
    }
}
