// Stand-in for NGUI's Localization (outside code, not available here).
// Reads Resources/Localization (CSV: a "KEY,<language>,..." header, then one key per line) on first use,
// taking the first language column. Get returns the key itself when it has no text.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    static Dictionary<string, string> mDict;

    public static string Get(string key)
    {
        if (mDict == null) Load();
        string text;
        return key != null && mDict.TryGetValue(key, out text) ? text : key;
    }

    static void Load()
    {
        mDict = new Dictionary<string, string>();
        TextAsset asset = Resources.Load<TextAsset>("Localization");
        if (asset == null) return;
        string[] lines = asset.text.Replace("\r\n", "\n").Split('\n');
        for (int i = 1; i < lines.Length; i++)
        {
            List<string> fields = SplitCsv(lines[i]);
            if (fields.Count < 2 || fields[0].Length == 0) continue;
            mDict[fields[0]] = fields[1].Replace("\\n", "\n");
        }
    }

    static List<string> SplitCsv(string line)
    {
        var fields = new List<string>();
        var sb = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (quoted)
            {
                if (c != '"') sb.Append(c);
                else if (i + 1 < line.Length && line[i + 1] == '"') { sb.Append('"'); i++; }
                else quoted = false;
            }
            else if (c == '"') quoted = true;
            else if (c == ',') { fields.Add(sb.ToString()); sb.Length = 0; }
            else sb.Append(c);
        }
        fields.Add(sb.ToString());
        return fields;
    }
}
