/*
 * Singleton that owns one AntGroup and one AntData per world listed in RefWorld.cacheMap, and
 * forwards game messages to them. Init must run before Update so that the dictionaries are filled
 * and handlers registered. Upgrade changes refresh the stats and add ants to that world's group.
 * Reward, tap-boost and cheat messages go only to the current world's group, while a world change
 * resets every group and sends the new world's ants seeking items. Update ticks every group each
 * frame; each group decides whether its own ants move.
 */
using System.Collections.Generic;
using UnityEngine;

public class AntMgr : Singleton<AntMgr>
{
    Dictionary<int, AntGroup> antGroupDic = new Dictionary<int, AntGroup> { };
    Dictionary<int, AntData> antDataDic = new Dictionary<int, AntData> { };
    public void Init()
    {
        InitDic();
        InitMsg();
    }

    public void Clear()
    {
        ClearMsg();
    }

    private void InitMsg()
    {
        Send.RegisterMsg(SendType.UpgradeChange, UpgradeChange);
        Send.RegisterMsg(SendType.ItemsComplete, ItemsComplete);
        Send.RegisterMsg(SendType.WorldChange, WorldChange);
        Send.RegisterMsg(SendType.DoubleReward, DoubleReward);
        Send.RegisterMsg(SendType.AntAcc, AntAcc);
        Send.RegisterMsg(SendType.CheatComplete, CheatComplete);
    }

    private void ClearMsg()
    {
        Send.UnregisterMsg(SendType.UpgradeChange, UpgradeChange);
        Send.UnregisterMsg(SendType.ItemsComplete, ItemsComplete);
        Send.UnregisterMsg(SendType.WorldChange, WorldChange);
        Send.UnregisterMsg(SendType.DoubleReward, DoubleReward);
        Send.UnregisterMsg(SendType.AntAcc, AntAcc);
        Send.UnregisterMsg(SendType.CheatComplete, CheatComplete);
    }

    private void UpgradeChange(object[] objs)
    {
        int worldID = (int)objs[0];
        UpgradeType type = (UpgradeType)objs[1];
        AntData antData = GetAntData(worldID);

        if (antData != null)
        {
            // The group is given the refreshed dictionary instance with newAdd set, so any extra
            // workers appear already outside the hole.
            antData?.RefreshData();
            AntGroup group = GetAntGroup(worldID);
            group?.SetData(antData,true);
        }
    }

    private void ItemsComplete(object[] objs)
    {
        int worldID = (int)objs[0];
        AntGroup group = GetAntGroup(worldID);
        group?.SeekItems();
    }

    private void WorldChange(object[] objs)
    {
        int worldID = (int)objs[0];

        // Every group is reset, not only the one being left, so the squad-idle message is sent
        // once per group.
        foreach(KeyValuePair<int, AntGroup> item in antGroupDic)
        {
            item.Value.ResetAnt();
        }

        if (antGroupDic.ContainsKey(worldID))
        {
            antGroupDic[worldID].SeekItems();
        }
    }

    private void DoubleReward(object[] objs)
    {
        DoubleRewardType type = (DoubleRewardType)objs[0];
        float progress = (float)objs[1];
        // The reward applies to whichever world is current when the message arrives.
        int worldID = Singleton<WorldMgr>.Instance.curWorldID;
        AntGroup group = GetAntGroup(worldID);
        if (group != null)
        {
            group.SetDoubleType(type, progress);
        }
    }

    private void AntAcc(object[] objs)
    {
        int worldID = Singleton<WorldMgr>.Instance.curWorldID;
        AntGroup group = GetAntGroup(worldID);
        group?.ClickAcc();
    }

    private void CheatComplete(object[] objs)
    {
        int worldID = Singleton<WorldMgr>.Instance.curWorldID;
        AntGroup group = GetAntGroup(worldID);
        group?.ResetAnt();
    }

    private void InitDic()
    {
        foreach (var item in RefWorld.cacheMap.Values)
        {
            int worldID = item.Index;
            if (!antGroupDic.ContainsKey(worldID))
            {
                AntGroup _antGroup = new AntGroup(worldID);
                AntData _antData = new AntData(worldID);
                antGroupDic.Add(worldID, _antGroup);
                // The group starts with its own AntData instance. The dictionary keeps a separate
                // one, which UpgradeChange later passes to the group.
                antDataDic.Add(worldID, new AntData(worldID));
                _antGroup.SetData(_antData);
            }
        }
    }

    /// <summary>
    /// Returns null for a world that has no entry, and callers check for it.
    /// </summary>
    public AntGroup GetAntGroup(int worldID)
    {
        if (antGroupDic.ContainsKey(worldID))
        {
            return antGroupDic[worldID];
        }

        return null;
    }

    public AntData GetAntData(int worldID)
    {
        if (antDataDic.ContainsKey(worldID))
        {
            return antDataDic[worldID];
        }

        return null;
    }

    public void Update()
    {
        foreach (KeyValuePair<int, AntGroup> item in antGroupDic)
        {
            item.Value.m_Update();
        }
    }
}
