/*
 * Rows of the language table keyed by the Key column; LoadByLine copies Key and Value out after
 * the base keeps the cells, and GetValue reads the static cacheMap, which is filled by passing it
 * to RefBase.Load.
 */
using System.Collections.Generic;

public class RefLanguage : RefBase
{
    public static Dictionary<string, RefLanguage> cacheMap = new Dictionary<string, RefLanguage>();

    public string Key;
    public string Value;

    public override string GetFirstKeyName()
    {
        return "Key";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        Key = GetString("Key");
        Value = GetString("Value");
    }

    // 没有的键原样返回
    public static string GetValue(string key)
    {
        return cacheMap.TryGetValue(key, out RefLanguage data) ? data.Value : key;
    }
}
