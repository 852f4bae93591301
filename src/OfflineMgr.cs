/*
 * Records the quit moment as Unix-seconds text through LocalSave, later measures the gap from then
 * to now, and opens the offline cash window when the gap is over MIN_OFF_TIME; GetReward turns a
 * gap into the world ant group's income per second times those seconds.
 */
using System;

// 离线收益：退出时记下时间，再进游戏时按离开的秒数给钱
public class OfflineMgr : Singleton<OfflineMgr>
{
    private const string QUIT_TIME = "QuitTime";
    private const long MIN_OFF_TIME = 60;

    public void SaveQuitTime()
    {
        LocalSave.SetString(QUIT_TIME, DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
    }

    // 离开了多少秒，没有记录为 0
    public long CountOffTime()
    {
        if (!long.TryParse(LocalSave.GetString(QUIT_TIME, ""), out long quitTime))
        {
            return 0;
        }
        // Max turns a clock set back into 0; quit at 1000 and now 1090 gives 90.
        return Math.Max(0, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - quitTime);
    }

    public void CheckOffline()
    {
        if (CountOffTime() > MIN_OFF_TIME)
        {
            BaseWindowWrapper<CashRewardWindow>.Instance.OpenWindow(RewardWinType.Offline);
        }
    }

    // off 秒内蚂蚁挣的钱，默认当前地图
    public double GetReward(long off, int worldID = 0)
    {
        if (worldID == 0)
        {
            worldID = Singleton<WorldMgr>.Instance.curWorldID;
        }
        AntGroup group = Singleton<AntMgr>.Instance.GetAntGroup(worldID);
        return group != null ? group.GetSecondIncome() * off : 0;
    }
}
