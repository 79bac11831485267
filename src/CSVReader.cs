/*
 * Reads a CSV table into one dictionary per row, keyed by the header row. Quoted fields may hold
 * commas, doubled quotes and line breaks; blank rows are dropped, and missing cells are empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Text that does not end in a line break still keeps its last row. For example, "a,b" leaves row
/// ["a"] and field "b", which become ["a","b"].
/// </summary>
public static class CSVReader
{
    /// <summary>
    /// Resources/name.csv, such as the localization table.
    /// </summary>
    public static List<Dictionary<string, string>> Read(string name)
    {
        return Parse(File.ReadAllText(Application.dataPath + "/Resources/" + name + ".csv"));
    }

    /// <summary>
    /// Data/name.csv, such as Spells and KeyControls.
    /// </summary>
    public static List<Dictionary<string, string>> ReadData(string name)
    {
        return Parse(File.ReadAllText(Application.dataPath + "/Data/" + name + ".csv"));
    }

    static List<Dictionary<string, string>> Parse(string text)
    {
        List<List<string>> rows = SplitRows(text);
        List<Dictionary<string, string>> table = new List<Dictionary<string, string>>();
        if (rows.Count == 0)
            return table;

        // Header names are trimmed but cells are not. A header name that appears twice keeps the
        // cell from its rightmost column, since the later assignment overwrites the earlier one.
        List<string> header = rows[0].Select(h => h.Trim()).ToList();
        foreach (List<string> row in rows.Skip(1))
        {
            // An empty line arrives as the row [""], so it is dropped here along with rows of only
            // commas or spaces.
            if (row.All(cell => cell.Trim() == string.Empty))
                continue;
            Dictionary<string, string> entry = new Dictionary<string, string>();
            for (int i = 0; i < header.Count; i++)
                entry[header[i]] = i < row.Count ? row[i] : string.Empty;
            table.Add(entry);
        }
        return table;
    }

    static List<List<string>> SplitRows(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;

        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                // Inside quotes, commas and line breaks are kept as text, and "" adds one quote
                // and skips the second. A lone quote ends quoting, and a quote met anywhere
                // outside quotes starts it, even mid-field.
                if (c != '"')
                    field.Append(c);
                else if (i + 1 < text.Length && text[i + 1] == '"')
                    field.Append(text[++i]);
                else
                    quoted = false;
            }
            else if (c == '"')
                quoted = true;
            else if (c == ',')
            {
                row.Add(field.ToString());
                field.Clear();
            }
            else if (c == '\r' || c == '\n')
            {
                // A "\r\n" pair is consumed as one break, so it ends one row rather than two.
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    i++;
                row.Add(field.ToString());
                field.Clear();
                rows.Add(row);
                row = new List<string>();
            }
            else
                field.Append(c);
        }
        if (field.Length > 0 || row.Count > 0)
        {
            row.Add(field.ToString());
            rows.Add(row);
        }
        return rows;
    }
}
