/*
 * Tracks per-world upgrade levels saved locally, prices each next level and caps levels.
 * UpgradeMgr.Init builds one UpgradeInfo per configured world from RefWorld.cacheMap, and callers
 * fetch it with GetUpgradeInfo. LvUp checks CanLvUp, which needs enough gold and a level below the
 * cap. It then deducts GetCost unless the upgrade is free, and saves the new level through SetLv,
 * which broadcasts UpgradeChange.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 升级信息
public class UpgradeInfo
{
    public int worldID;
    /// <summary>
    /// Formatted with the world ID and the enum name, so world 1001 and Speed give "1001_Speed_Lv".
    /// </summary>
    const string UPGRADE_LV_KEY = "{0}_{1}_Lv";
    public Dictionary<UpgradeType, int> upgradeLvDic = new Dictionary<UpgradeType, int>();

    public UpgradeInfo(int _worldID)
    {
        worldID = _worldID;
        InitData();
    }

    void InitData()
    {
        foreach (UpgradeType upgrade in Enum.GetValues(typeof(UpgradeType)))
        {
            if (!upgradeLvDic.ContainsKey(upgrade))
            {
                upgradeLvDic.Add(upgrade, 0);
            }
            // A level that was never saved starts at 1, so a fresh world's first price is computed
            // from level 1.
            upgradeLvDic[upgrade] = LocalSave.GetInt(string.Format(UPGRADE_LV_KEY, worldID, upgrade), 1);
        }
    }

    public void SetLv(UpgradeType type, int value)
    {
        if (!upgradeLvDic.ContainsKey(type))
        {
            upgradeLvDic.Add(type, value);
        }
        upgradeLvDic[type] = value;
        LocalSave.SetInt(string.Format(UPGRADE_LV_KEY, worldID, type), value);

        // 更新
        Send.SendMsg(SendType.UpgradeChange, worldID, type);
    }

    public int GetLv(UpgradeType type)
    {
        if (!upgradeLvDic.ContainsKey(type))
        {
            upgradeLvDic.Add(type, 0);
        }
        return upgradeLvDic[type];
    }

    public void LvUp(UpgradeType type, bool isFree = false)
    {
        if (CanLvUp(type))
        {
            // Gold is taken before the level rises, so the price paid is the one for the current
            // level.
            if (!isFree)
                Singleton<CurrencyMgr>.Instance.Gold -= GetCost(type);
            int curLv = GetLv(type);
            SetLv(type, curLv + 1);

            // Runs after every successful level-up, free ones included.
            SingletonMonoBehavior<HBMgr>.Instance.ShowHBInterAD(HBSDKMgr.REWARD_ID_PROPS, true, null);
        }
    }

    // 价格计算
    public double GetCost(UpgradeType type)
    {
        double cost = 100;
        int curLv = GetLv(type);
        switch (type)
        {
            case UpgradeType.Speed:
                cost = GetSpeedCost(curLv);
                break;
            case UpgradeType.Workers:
                cost = GetWorkerCost(curLv);
                break;
            case UpgradeType.Strength:
                cost = GetStrengthCost(curLv);
                break;
        }
        // Scales the base price by ten to the power of the world's Profit and by CostMul. With
        // Profit 2 and CostMul 1, a base of 10 becomes 1000. With no world entry, the base price
        // stands.
        RefWorld refWorld = RefWorld.GetRef(worldID);
        if (refWorld != null)
        {
            cost = cost * Math.Pow(10, refWorld.Profit) * refWorld.CostMul;
        }
        return cost;
    }

    public bool CanLvUp(UpgradeType type)
    {
        return Singleton<CurrencyMgr>.Instance.Gold >= GetCost(type) && !IsMax(type);
    }

    public bool IsMax(UpgradeType type)
    {
        int curLv = GetLv(type);
        // Every type caps at level 40 except Workers, which uses the world's MaxAnt when that
        // world exists.
        int maxLv = 40;
        switch (type)
        {
            case UpgradeType.Workers:
                RefWorld refWorld = RefWorld.GetRef(worldID);
                if (refWorld != null)
                {
                    maxLv = refWorld.MaxAnt;
                }
                break;
        }
        return curLv >= maxLv;
    }

    public double GetSpeedCost(int lv)
    {
        double speedCost = 0;
        // Sums the terms 10·4.1^(0.1·(i-1)) up to lv, rounding after each one. Level 1 gives 10,
        // and level 2 gives 10 plus about 11.5, which rounds to 22.
        for (int i = 1; i <= lv; i++)
        {
            speedCost += 10 * Math.Pow(4.1f, 0.1 * (i - 1));
            speedCost = Math.Round(speedCost);
        }

        return speedCost;
    }

    public double GetWorkerCost(int lv)
    {
        double workerCost = 0;
        for (int i = 1; i <= lv; i++)
        {
            workerCost += 5 * Math.Pow(2.6f, 0.1 * (i - 1));
            workerCost = Math.Round(workerCost);
        }

        return workerCost;
    }

    public double GetStrengthCost(int lv)
    {
        double strengthCost = 0;
        for (int i = 1; i <= lv; i++)
        {
            strengthCost += 378 * Math.Pow(475, 0.1 * (i - 1));
            strengthCost = Math.Round(strengthCost);
        }
        // Level 1 gives 378 minus the fixed 78, which is 300; at level 0 the loop adds nothing and
        // the result is -78.
        strengthCost = strengthCost - 78;
        return strengthCost;
    }
}


public class UpgradeMgr : Singleton<UpgradeMgr>
{

    public Dictionary<int, UpgradeInfo> upgradeDic = new Dictionary<int, UpgradeInfo>();

    public void Init()
    {
        InitDic();
        InitMsg();
    }

    public void Clear()
    {
        ClearMsg();
    }

    void InitMsg()
    {

    }

    void ClearMsg()
    {

    }

    void InitDic()
    {
        foreach (RefWorld refWorld in RefWorld.cacheMap.Values)
        {
            int worldID = refWorld.Index;
            // A world that is already present keeps its UpgradeInfo, so calling Init again does
            // not reload saved levels.
            if (!upgradeDic.ContainsKey(worldID))
            {
                upgradeDic.Add(worldID, new UpgradeInfo(worldID));
            }
        }
    }

    public UpgradeInfo GetUpgradeInfo(int worldID)
    {
        if (upgradeDic.ContainsKey(worldID))
        {
            return upgradeDic[worldID];
        }
        // Returns null for any world ID that InitDic did not add.
        return null;
    }
}
