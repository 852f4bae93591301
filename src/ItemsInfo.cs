/*
 * One world's items: the world's rows of the Items table in Index order. ItemLv counts the items
 * completed and CurItemsCount the pieces of the current item delivered; both are saved. Each piece
 * of the current item is handed to one ant at a time; once the last piece is delivered, the
 * reward window opens, and when it closes the next item comes.
 */
using System.Collections.Generic;

public class ItemsInfo
{
    public int worldID;
    /// <summary>
    /// The keys are per world, so world 2 uses "Items_2_Lv" and "Items_2_Count".
    /// </summary>
    const string ITEMS_LV_KEY = "Items_{0}_Lv";
    const string ITEMS_COUNT_KEY = "Items_{0}_Count";

    private List<RefItems> itemsList = new List<RefItems>();
    /// <summary>
    /// The next piece id to hand out; ids below it are carried or delivered.
    /// </summary>
    private int handCount;
    private int m_itemLv;
    private int m_curItemsCount;

    public int ItemLv
    {
        get => m_itemLv;
        set
        {
            m_itemLv = value;
            LocalSave.SetInt(string.Format(ITEMS_LV_KEY, worldID), value);
        }
    }

    public int CurItemsCount
    {
        get => m_curItemsCount;
        set
        {
            m_curItemsCount = value;
            LocalSave.SetInt(string.Format(ITEMS_COUNT_KEY, worldID), value);
        }
    }

    public int maxLv => itemsList.Count;

    /// <summary>
    /// ItemLv is clamped to the last item so that a finished world still has an id: with 5 items
    /// and ItemLv 5, this is itemsList[4]. An empty list gives 0.
    /// </summary>
    public int CurItemsID => itemsList.Count > 0 ? itemsList[System.Math.Min(ItemLv, itemsList.Count - 1)].Index : 0;

    public int curItemsMaxCount
    {
        get
        {
            RefItems refItems = RefItems.GetRef(CurItemsID);
            // A missing row gives 0 pieces, so GetPieceID returns -1.
            return refItems != null ? refItems.Condition : 0;
        }
    }

    public ItemsInfo(int _worldID)
    {
        worldID = _worldID;
        foreach (RefItems refItems in RefItems.cacheMap.Values)
        {
            if (refItems.WorldID == worldID)
            {
                itemsList.Add(refItems);
            }
        }
        // Sorting by Index makes ItemLv n the n-th item by Index.
        itemsList.Sort((a, b) => a.Index.CompareTo(b.Index));
        m_itemLv = LocalSave.GetInt(string.Format(ITEMS_LV_KEY, worldID), 0);
        m_curItemsCount = LocalSave.GetInt(string.Format(ITEMS_COUNT_KEY, worldID), 0);
        // After loading, handing restarts at the delivered count, so pieces carried when the game
        // was saved are offered again.
        ResetHand();
    }

    // 蚂蚁手上的碎片都放下了：没送到的碎片重新可领
    public void ResetHand()
    {
        handCount = CurItemsCount;
    }

    // 领一块碎片，没有了返回 -1
    public int GetPieceID()
    {
        if (WorldComplete() || handCount >= curItemsMaxCount)
        {
            return -1;
        }
        // Ids run 0 to max-1 in order. With max 4 and 1 delivered, it hands out 1, 2 and 3, then
        // -1.
        return handCount++;
    }

    public void AddCount(int count)
    {
        if (WorldComplete())
        {
            return;
        }
        // The count may pass the maximum, and IsComplete uses >= for that reason.
        CurItemsCount += count;
        Send.SendMsg(SendType.ItemsCountChange, worldID);
        if (IsComplete())
        {
            ShowItemsCompleteReward();
        }
    }

    // 当前物品的碎片都送到了，等领奖
    public bool IsComplete()
    {
        return !WorldComplete() && CurItemsCount >= curItemsMaxCount;
    }

    public bool WorldComplete()
    {
        return ItemLv >= maxLv;
    }

    public void ShowItemsCompleteReward()
    {
        BaseWindowWrapper<CashRewardWindow>.Instance.OpenWindow(RewardWinType.ItemsComplete, success => NextItems());
    }

    private void NextItems()
    {
        // Once the item is no longer complete, a later close of the reward window changes nothing.
        if (!IsComplete())
        {
            return;
        }
        ItemLv++;
        // After the last item, the count is left as it was and WorldComplete becomes true.
        if (!WorldComplete())
        {
            CurItemsCount = 0;
        }
        ResetHand();
        Send.SendMsg(SendType.ItemsChange, worldID);
        Send.SendMsg(SendType.ItemsComplete, worldID);
    }

    public void CheatComplete()
    {
        if (WorldComplete())
        {
            return;
        }
        // The count is set to the maximum and handCount to match, so no further pieces are handed
        // out.
        CurItemsCount = curItemsMaxCount;
        ResetHand();
        Send.SendMsg(SendType.CheatComplete, worldID);
        Send.SendMsg(SendType.ItemsCountChange, worldID);
        ShowItemsCompleteReward();
    }

    public void CheatUnlockWorld()
    {
        // The next world is worldID + 1, and it is unlocked only if it exists and is locked.
        WorldInfo nextInfo = Singleton<WorldMgr>.Instance.GetWorldInfo(worldID + 1);
        if (nextInfo != null && nextInfo.State == WorldState.Lock)
        {
            nextInfo.Unlock();
        }
    }
}
