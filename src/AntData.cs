/*
 * Holds one world's ant stats, taken from that world's upgrade levels when built and again on each
 * RefreshData call. If no upgrade info is found, the defaults of one ant, speed 1 and strength 1
 * stay.
 */
using UnityEngine;

public class AntData
{
    public int WorldID;
    public int AntCount = 1;
    public float MoveSpeed = 1;
    public int Strength = 1;

    UpgradeInfo upgradeInfo;

    public AntData(int _worldID)
    {
        WorldID = _worldID;
        upgradeInfo = Singleton<UpgradeMgr>.Instance.GetUpgradeInfo(WorldID);
        RefreshData();
    }

    public void RefreshData()
    {
        if (upgradeInfo != null)
        {
            AntCount = GetAntCount();
            MoveSpeed = GetMoveSpeed();
            Strength = GetStrength();
        }
    }

    private int GetAntCount()
    {
        return upgradeInfo.GetLv(UpgradeType.Workers);
    }

    private float GetMoveSpeed()
    {
        // Speed grows 0.1 per level above 1, so level 1 gives 1 and level 6 gives 1.5.
        return 1 + (upgradeInfo.GetLv(UpgradeType.Speed) - 1) * 0.1f;
    }

    private int GetStrength()
    {
        return upgradeInfo.GetLv(UpgradeType.Strength);
    }
}
