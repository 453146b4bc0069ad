// Replacement for the NGUI UI kit: Localization reads the CSV text asset "Localization" in Resources (KEY,<language>,...).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    /// <summary>Column name in the first row; unset or unknown uses the first language column.</summary>
    public static string language;

    static string loadedText;
    static List<string> header = new List<string>();
    static Dictionary<string, List<string>> rows = new Dictionary<string, List<string>>();

    /// <summary>The text of key in the current language; a missing key returns the key.</summary>
    public static string Get(string key)
    {
        var asset = Resources.Load("Localization") as TextAsset;
        string text = asset != null ? asset.text : null;
        // Read again whenever the shipped or registered text changes (e.g. after an engine reset).
        if (text != loadedText) Parse(text);
        int column = System.Math.Max(1, header.IndexOf(language));
        List<string> row;
        return key != null && rows.TryGetValue(key, out row) && column < row.Count ? row[column] : key;
    }

    /// <summary>CSV: comma-separated fields, "quoted" fields may hold commas, line breaks and "" for a quote.</summary>
    static void Parse(string text)
    {
        loadedText = text;
        rows.Clear();
        var records = new List<List<string>>();
        var record = new List<string>();
        var field = new StringBuilder();
        bool quoted = false;
        text = text ?? "";
        for (int i = 0; i <= text.Length; i++)
        {
            char c = i < text.Length ? text[i] : '\n';
            if (quoted)
            {
                if (c != '"') field.Append(c);
                else if (i + 1 < text.Length && text[i + 1] == '"') field.Append(text[++i]);
                else quoted = false;
            }
            else if (c == '"') quoted = true;
            else if (c == ',' || c == '\n')
            {
                record.Add(field.ToString());
                field.Clear();
                if (c == '\n')
                {
                    records.Add(record);
                    record = new List<string>();
                }
            }
            else if (c != '\r' && c != '\uFEFF') field.Append(c);
        }
        header = records.Count > 0 ? records[0] : new List<string>();
        for (int i = 1; i < records.Count; i++)
        {
            if (records[i][0].Length > 0) rows[records[i][0]] = records[i];
        }
    }
}
