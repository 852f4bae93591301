/*
 * Keeps one ItemsInfo per row of the World table, keyed by its Index. AntAddItems adds delivered
 * pieces to the world named in the message, and WorldChange makes every world offer its
 * undelivered pieces again. Init must follow loading the World and Items tables.
 */
using System.Collections.Generic;

public class ItemsMgr : Singleton<ItemsMgr>
{
    Dictionary<int, ItemsInfo> itemsDic = new Dictionary<int, ItemsInfo>();

    public void Init()
    {
        foreach (RefWorld refWorld in RefWorld.cacheMap.Values)
        {
            // Worlds already present keep their ItemsInfo.
            if (!itemsDic.ContainsKey(refWorld.Index))
            {
                itemsDic.Add(refWorld.Index, new ItemsInfo(refWorld.Index));
            }
        }
        InitMsg();
    }

    public void Clear()
    {
        ClearMsg();
    }

    private void InitMsg()
    {
        Send.RegisterMsg(SendType.AntAddItems, AntAddItems);
        Send.RegisterMsg(SendType.WorldChange, WorldChange);
    }

    private void ClearMsg()
    {
        Send.UnregisterMsg(SendType.AntAddItems, AntAddItems);
        Send.UnregisterMsg(SendType.WorldChange, WorldChange);
    }

    private void AntAddItems(object[] objs)
    {
        int worldID = (int)objs[0];
        int count = (int)objs[1];
        // An unknown world id is ignored.
        GetInfo(worldID)?.AddCount(count);
    }

    // 换地图时所有蚂蚁放下碎片
    private void WorldChange(object[] objs)
    {
        foreach (ItemsInfo info in itemsDic.Values)
        {
            // Each world's handing restarts at its delivered count.
            info.ResetHand();
        }
    }

    public ItemsInfo GetInfo(int worldID)
    {
        itemsDic.TryGetValue(worldID, out ItemsInfo info);
        return info;
    }
}
