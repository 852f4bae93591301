/*
 * Free-cash reward window that pays only through the ad path: closing pays nothing, and a
 * successful ad pays the plain reward. Its RefreshUI replaces the base one. It uses a fixed value
 * of 90 for the current world and sets only the base amount and the two texts, leaving colors and
 * the ad amount untouched.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class FreeCashWindow : BaseRewardWindow<FreeCashWindow>
{
    protected override void InitCtrl()
    {
        base.InitCtrl();
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
    }
    protected override void OnOpen()
    {
        base.OnOpen();
    }

    protected override void InitMsg()
    {
        base.InitMsg();
    }

    protected override void ClearMsg()
    {
        base.ClearMsg();
    }

    /// <summary>
    /// The ad path passes mul 3, but the payout is reward itself, not reward * 3.
    /// </summary>
    public override void Collect(float mul)
    {
        if (mul == 3)
        {
            Singleton<CurrencyMgr>.Instance.AddGold(reward);
        }
        callback?.Invoke(mul == 3);
        Singleton<WindowMgr>.Instance.CloseWindow<FreeCashWindow>();
    }
    public override void RefreshUI()
    {
        long off = 90;
        reward = Singleton<OfflineMgr>.Instance.GetReward(off, Singleton<WorldMgr>.Instance.curWorldID);
        txtBaseReward.text = AcNumMgr.ACNum(reward);
        Util.SetText(txtTitle, "Free Cash");
        Util.SetText(txtDesc, "Watch an ad to get");
    }

    public override void OpenWindow(RewardWinType _type, Action<bool> _callback = null)
    {
        rewardType = _type;
        callback = _callback;
        Singleton<WindowMgr>.Instance.OpenWindow<FreeCashWindow>();
    }
}
