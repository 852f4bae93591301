/*
 * Reward window that first does the normal payout and close. When an Offline reward is collected
 * while the current world's items are complete, it then chains into the items-complete reward.
 */
using UnityEngine;
using UnityEngine.UI;
public class CashRewardWindow : BaseRewardWindow<CashRewardWindow>
{
    public override void Collect(float mul)
    {
        // Runs first, so the callback fires and the window closes before the chained reward is
        // shown.
        base.Collect(mul);
        switch (rewardType)
        {
            case RewardWinType.Offline:
                var info = Singleton<ItemsMgr>.Instance.GetInfo(Singleton<WorldMgr>.Instance.curWorldID);
                if (info!=null&&info.IsComplete())
                {
                    info.ShowItemsCompleteReward();
                }
                break;
        }
    }
}
