using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// A settings file of plain "key=value" lines. Lines starting with '#' and blank lines are skipped;
/// keys and values are trimmed. A missing file gives no values, so callers get their defaults.
/// </summary>
public class ConfigFile
{
    private readonly Dictionary<string, string> values = new Dictionary<string, string>();

    public string FilePath { get; private set; }

    public ConfigFile(string path)
    {
        FilePath = path;
        if (!File.Exists(path))
        {
            Debug.Log("[ConfigFile] not found: " + path);
            return;
        }

        foreach (string raw in File.ReadAllLines(path))
        {
            string line = raw.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            int eq = line.IndexOf('=');
            if (eq <= 0)
            {
                continue;
            }
            values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
        }
    }

    /// <summary>
    /// The value of key, or defaultValue when the file does not set it.
    /// </summary>
    public string GetValue(string key, string defaultValue = null)
    {
        string value;
        if (values.TryGetValue(key, out value))
        {
            return value;
        }
        return defaultValue;
    }
}
