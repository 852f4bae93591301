/*
 * One row of the items table: LoadByLine fills the fields from a column-name map, with Index named
 * as the first key. GetRef looks items up only in the static cacheMap.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.Events;

public class RefItems : RefBase
{
    public static Dictionary<int, RefItems> cacheMap = new Dictionary<int, RefItems>();

    public int Index;
    public string Name;
    public int WorldID;
    public int Condition;

    public override string GetFirstKeyName()
    {
        return "Index";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        Index = GetInt("Index");
        Name = GetString("Name");
        WorldID = GetInt("WorldID");
        Condition = GetInt("Condition");
    }

    public static RefItems GetRef(int itemsID)
    {
        RefItems ret = null;
        if (cacheMap.TryGetValue(itemsID, out ret))
        {
            return ret;
        }
        // A missing key is logged and null is returned, so callers must handle null.
        if (ret == null)
        {
            Debug.LogError("error RefItems key:" + itemsID);
        }
        return ret;
    }
}
