// Stand-in for Unity's UnityEngine.PlayerPrefs (engine not available here).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Keys with an int or string value, kept in memory and in playerprefs.json under
    /// Application.persistentDataPath. Read on first use and again when that path changes; written
    /// by Save and by each Set.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FileName = "playerprefs.json";

        private class Entry
        {
            public string type { get; set; }    // "int" or "string"
            public string value { get; set; }
        }

        private static readonly object sync = new object();
        private static Dictionary<string, Entry> entries;
        private static string loadedFrom;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath ?? string.Empty, FileName); }
        }

        // Reads the file when nothing is loaded yet or persistentDataPath changed.
        private static Dictionary<string, Entry> Entries()
        {
            string path = FilePath;
            if (entries == null || loadedFrom != path)
            {
                entries = new Dictionary<string, Entry>();
                loadedFrom = path;
                try
                {
                    if (File.Exists(path))
                    {
                        entries = JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(path))
                            ?? new Dictionary<string, Entry>();
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("PlayerPrefs: could not read " + path + ": " + e.Message);
                }
            }
            return entries;
        }

        private static void Set(string key, string type, string value)
        {
            lock (sync)
            {
                Entries()[key] = new Entry { type = type, value = value };
                Write();
            }
        }

        private static string Get(string key, string type)
        {
            lock (sync)
            {
                Entry entry;
                return Entries().TryGetValue(key, out entry) && entry.type == type ? entry.value : null;
            }
        }

        public static void SetInt(string key, int value)
        {
            Set(key, "int", value.ToString(CultureInfo.InvariantCulture));
        }

        public static int GetInt(string key)
        {
            string value = Get(key, "int");
            return value == null ? 0 : int.Parse(value, CultureInfo.InvariantCulture);
        }

        public static void SetString(string key, string value)
        {
            Set(key, "string", value ?? string.Empty);
        }

        public static string GetString(string key)
        {
            return Get(key, "string") ?? string.Empty;
        }

        public static void Save()
        {
            lock (sync)
            {
                Entries();
                Write();
            }
        }

        private static void Write()
        {
            string path = FilePath;
            try
            {
                string dir = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                File.WriteAllText(path, JsonSerializer.Serialize(entries, new JsonSerializerOptions { WriteIndented = true }));
            }
            catch (Exception e)
            {
                Debug.LogError("PlayerPrefs: could not write " + path + ": " + e.Message);
            }
        }
    }
}
