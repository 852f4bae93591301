/*
 * One row of the world table, keyed by the Index column, with a static lookup of cached rows by
 * world ID.
 */
using UnityEngine;
using System.Collections.Generic;
public class RefWorld : RefBase 
{
	public static Dictionary<int,RefWorld> cacheMap = new Dictionary<int, RefWorld>();
	public int Index;
	public string WorldName;
	public string IconStr;
	public float CostMul;
	public float Profit;
	public int MaxAnt;
	public override string GetFirstKeyName()
	{
		return "Index";
	}
	public override void LoadByLine (Dictionary<string, string> _value,int _line)
	{
		base.LoadByLine (_value,_line);
		
		Index = GetInt("Index");
		WorldName = GetString("WorldName");
		IconStr = GetString("IconStr");
		CostMul = GetFloat("CostMul");
		Profit = GetFloat("Profit");
		MaxAnt = GetInt("MaxAnt");
	}
	/// <summary>
	/// Returns the cached row for worldID. On a miss it logs an error and returns null, so callers
	/// must handle null.
	/// </summary>
	public static RefWorld GetRef(int worldID)
	{
		RefWorld ret = null;
		
		if(cacheMap.TryGetValue(worldID, out ret))
		{
			return ret;
		}
		if(ret == null)
		{
			Debug.LogError("error RefWorld key:"+worldID);
		}
		return ret;
	}
}
