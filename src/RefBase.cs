/*
 * One table row kept as column name to cell text. Load reads a tab-separated TextAsset from
 * Resources, pairs each later line's cells with the first line's names, gives that map to a new T
 * through LoadByLine, and files the row in cacheMap under its GetFirstKeyName column converted to
 * TKey; subclasses override those two methods to pick their key column and copy cells into fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// 配置表的一行；表是 Resources 下以 Tab 分隔的文本，第一行是列名
public class RefBase
{
    protected Dictionary<string, string> values = new Dictionary<string, string>();

    public virtual string GetFirstKeyName()
    {
        return "Index";
    }

    public virtual void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        values = _value;
    }

    public string GetString(string key)
    {
        // A missing column reads as empty, so GetInt and GetFloat give 0 for it.
        return values.TryGetValue(key, out string value) ? value : "";
    }

    public int GetInt(string key)
    {
        int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value);
        return value;
    }

    public float GetFloat(string key)
    {
        float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float value);
        return value;
    }

    // 读表，按第一个键存入 cacheMap
    public static void Load<TKey, T>(string tableName, Dictionary<TKey, T> cacheMap) where T : RefBase, new()
    {
        string[] lines = Resources.Load<TextAsset>(tableName).text.Replace("\r", "").Split('\n');
        string[] names = lines[0].Split('\t');
        for (int line = 1; line < lines.Length; line++)
        {
            if (lines[line].Trim().Length == 0)
            {
                continue;
            }
            string[] cells = lines[line].Split('\t');
            Dictionary<string, string> value = new Dictionary<string, string>();
            for (int i = 0; i < names.Length; i++)
            {
                // Short rows get empty cells; cells past the header are dropped.
                value[names[i]] = i < cells.Length ? cells[i] : "";
            }
            T data = new T();
            data.LoadByLine(value, line);
            // A repeated key overwrites the earlier row.
            cacheMap[(TKey)Convert.ChangeType(data.GetString(data.GetFirstKeyName()), typeof(TKey), CultureInfo.InvariantCulture)] = data;
        }
    }
}
