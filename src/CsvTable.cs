/*
 * Reads Resources/Csv/<type name> into a dictionary of T objects. The load happens once per T, on
 * the first GetTable or GetRow call, and the result is cached in a static field. Parse splits the
 * text into records. Load maps header names to T's public fields or properties and turns each data
 * row into a new T, keyed by the integer in its ID column. SetValue converts each cell to the
 * member's type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// 表格读取：Resources/Csv/<T>.csv，第一行是成员名，以 ID 列为键
/// </summary>
public static class CsvTable<T> where T : class, new()
{
    private static Dictionary<int, T> table;

    public static Dictionary<int, T> GetTable()
    {
        if (table == null)
        {
            table = Load();
        }
        return table;
    }

    /// <summary>
    /// Returns null, the default for a class T, when no row has this ID.
    /// </summary>
    public static T GetRow(int id)
    {
        T row;
        GetTable().TryGetValue(id, out row);
        return row;
    }

    private static Dictionary<int, T> Load()
    {
        Dictionary<int, T> rows = new Dictionary<int, T>();
        TextAsset text = Resources.Load<TextAsset>("Csv/" + typeof(T).Name);
        List<List<string>> records = Parse(text.text);
        List<string> header = records[0];
        MemberInfo[] members = new MemberInfo[header.Count];
        int idColumn = -1;
        for (int i = 0; i < header.Count; i++)
        {
            string name = header[i].Trim();
            if (name == "ID")
            {
                idColumn = i;
            }
            // Fields are tried before properties; header names that match neither stay null and
            // their columns are ignored.
            members[i] = (MemberInfo)typeof(T).GetField(name) ?? typeof(T).GetProperty(name);
        }
        for (int r = 1; r < records.Count; r++)
        {
            List<string> record = records[r];
            // A blank line parses as a single empty cell and is skipped.
            if (record.Count == 1 && record[0].Length == 0)
            {
                continue;
            }
            T row = new T();
            // A row shorter than the header leaves its remaining members at their defaults.
            for (int i = 0; i < members.Length && i < record.Count; i++)
            {
                if (members[i] != null)
                {
                    SetValue(row, members[i], record[i]);
                }
            }
            // Rows with a repeated ID overwrite the earlier row.
            rows[int.Parse(record[idColumn])] = row;
        }
        return rows;
    }

    private static void SetValue(T row, MemberInfo member, string text)
    {
        FieldInfo field = member as FieldInfo;
        Type type = field != null ? field.FieldType : ((PropertyInfo)member).PropertyType;
        object value;
        // Strings, even empty ones, are assigned as-is; for other types an empty cell leaves the
        // member's default untouched.
        if (type == typeof(string))
        {
            value = text;
        }
        else if (text.Length == 0)
        {
            return;
        }
        else if (type.IsEnum)
        {
            value = Enum.Parse(type, text);
        }
        else if (type == typeof(bool))
        {
            // "1" and "true" in any case become true; anything else becomes false.
            value = text == "1" || text.ToLower() == "true";
        }
        else
        {
            // Invariant culture makes "1.5" convert to 1.5 on any locale.
            value = Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
        }
        if (field != null)
        {
            field.SetValue(row, value);
        }
        else
        {
            ((PropertyInfo)member).SetValue(row, value, null);
        }
    }

    // RFC 4180：逗号分隔，引号内可有逗号、换行，"" 表示一个引号
    private static List<List<string>> Parse(string text)
    {
        List<List<string>> records = new List<List<string>>();
        List<string> record = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        // State machine over characters. A quote toggles quoted mode, inside which commas and line
        // breaks are literal. For example a,"b,""c""" yields the cells a and b,"c".
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c == '"')
                {
                    if (i + 1 < text.Length && text[i + 1] == '"')
                    {
                        cell.Append('"');
                        i++;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else
                {
                    cell.Append(c);
                }
            }
            else if (c == '"')
            {
                quoted = true;
            }
            else if (c == ',')
            {
                record.Add(cell.ToString());
                cell.Length = 0;
            }
            else if (c == '\n' || c == '\r')
            {
                // CRLF counts as one break and a lone CR or LF as one break too, so each line
                // ending closes exactly one record.
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                {
                    i++;
                }
                record.Add(cell.ToString());
                cell.Length = 0;
                records.Add(record);
                record = new List<string>();
            }
            else
            {
                cell.Append(c);
            }
        }
        // Adds a final line that has no trailing newline; text ending in a newline adds no empty
        // record.
        if (cell.Length > 0 || record.Count > 0)
        {
            record.Add(cell.ToString());
            records.Add(record);
        }
        return records;
    }
}
