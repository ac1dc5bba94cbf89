using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads a CSV TextAsset from Resources into one dictionary per data row, keyed by the header's
/// column names, in file order. Empty cells stay as empty strings and no row is skipped, so
/// columns of different lengths can share one file.
/// </summary>
public class CSVParser
{
    static readonly char[] LINE_SPLIT = { '\n' };

    /// <summary>
    /// file is the TextAsset's name under Resources, without its extension.
    /// </summary>
    public static List<Dictionary<string, object>> Read(string file)
    {
        var list = new List<Dictionary<string, object>>();
        TextAsset data = Resources.Load(file) as TextAsset;
        if (data == null)
        {
            Debug.LogError("CSVParser::Read - " + file + " not found");
            return list;
        }

        string[] lines = data.text.Replace("\r", "").Split(LINE_SPLIT);
        int count = lines.Length;
        // Only the empty piece after the file's last newline is left out.
        if (count > 0 && lines[count - 1].Length == 0)
            count--;
        if (count == 0)
            return list;

        string[] header = lines[0].Split(',');
        for (int i = 1; i < count; i++)
        {
            string[] values = lines[i].Split(',');
            var entry = new Dictionary<string, object>();
            for (int j = 0; j < header.Length; j++)
                entry[header[j]] = j < values.Length ? values[j] : "";
            list.Add(entry);
        }
        return list;
    }
}
