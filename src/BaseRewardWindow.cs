/*
 * Shows a reward popup whose title, texts, colors and amount depend on rewardType, and pays it out
 * at one of two rates. OpenWindow stores the type and callback, then asks WindowMgr to open the T
 * window. OnPreOpen runs RefreshUI, which computes and caches reward through GetReward. Closing
 * calls Collect(1), while the collect button plays an ad whose success handler calls Collect(3).
 * Collect pays gold for the Offline and ItemsComplete types, tells callback whether the tripled
 * path was taken, and closes the window.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
/// <summary>
/// T is the concrete subclass itself, so WindowMgr opens and closes the matching window type.
/// </summary>
public class BaseRewardWindow<T> : BaseWindowWrapper<T> where T : BaseWindowWrapper<T> 
{
    public Text txtTitle;
    public Text txtDesc;
    public Text txtBaseReward;
    public Text txtAdReward;
    public Text txtCollect;
    private Button btnClose;
    private Button btnCollect;
    public RewardWinType rewardType;
    /// <summary>
    /// Receives true only when Collect ran with the ad multiplier 3.
    /// </summary>
    public Action<bool> callback;

    /// <summary>
    /// Cached by RefreshUI; Collect pays this cached value times the multiplier rather than
    /// recomputing it, so the payout matches what was displayed.
    /// </summary>
    public double reward;

    private Outline outlineBG;
    private Shadow shadowBG;
    private Image imgClose;
    protected override void InitCtrl()
    {
        txtTitle = Util.GetChildControl<Text>(gameObject, "BG/txtTitle");
        txtDesc = Util.GetChildControl<Text>(gameObject, "BG/txtDesc");
        txtBaseReward = Util.GetChildControl<Text>(gameObject, "BG/txtReward");
        txtAdReward = Util.GetChildControl<Text>(gameObject, "BG/btnCollect/txtReward");
        txtCollect = Util.GetChildControl<Text>(gameObject, "BG/btnCollect/imgBtn/Text");
        btnClose = Util.GetChildControl<Button>(gameObject, "BG/btnClose");
        btnCollect = Util.GetChildControl<Button>(gameObject, "BG/btnCollect");
        outlineBG = Util.GetChildControl<Outline>(gameObject, "BG");
        shadowBG = Util.GetChildControl<Shadow>(gameObject, "BG");
        imgClose = Util.GetChildControl<Image>(gameObject, "BG/btnClose");
    }

    protected override void OnPreOpen()
    {
        RefreshUI();
    }
    protected override void OnOpen()
    {
       
    }

    /// <summary>
    /// InitMsg and ClearMsg add and remove the same two handlers, keeping them paired.
    /// </summary>
    protected override void InitMsg()
    {
        btnClose.onClick.AddListener(OnCloseClick);
        btnCollect.onClick.AddListener(OnCollectClick);
    }

    protected override void ClearMsg()
    {
        btnClose.onClick.RemoveListener(OnCloseClick);
        btnCollect.onClick.RemoveListener(OnCollectClick);
    }

    private void OnCloseClick()
    {
        Collect(1);
    }

    public virtual void OnCollectClick()
    {
        // Ad type sent to the SDK; reward types not listed in the switch keep this default.
        string type = "OtherAD";
        switch (rewardType)
        {
            case RewardWinType.Offline:
                type = "103";
                break;
            case RewardWinType.SuperAnt:
                type = "10";
                break;
            case RewardWinType.FreeCash:
                type = "102";
                break;
        }
        // Only a success handler is passed, so nothing in this class reacts to an ad that does not
        // succeed, and the window stays open.
        Singleton<HBSDKMgr>.Instance.ShowAd(type, SuccessAD, null);
    }

    public void SuccessAD()
    {
        Collect(3);
    }

    public virtual void Collect(float mul)
    {
        // Other reward types pay no gold here; FreeCashWindow overrides Collect and pays on its
        // own.
        switch (rewardType)
        {
            case RewardWinType.Offline:
            case RewardWinType.ItemsComplete:
                Singleton<CurrencyMgr>.Instance.AddGold(reward * mul);
                break;
        }
        // For example, with reward 500, closing adds 500 and passes false, while the ad path adds
        // 1500 and passes true.
        callback?.Invoke(mul == 3);
        Singleton<WindowMgr>.Instance.CloseWindow<T>();
    }
    public virtual void RefreshUI()
    {
        reward = GetReward();
        txtBaseReward.text = AcNumMgr.ACNum(reward);
        // The ad button shows three times the base amount, matching Collect(3).
        txtAdReward.text = AcNumMgr.ACNum(reward * 3);
        // Default title and description colors. Types outside the switch keep these colors and
        // keep the current title and description text.
        string tcolor = "006AFF";
        string bcolor = "A1AAFD";
        switch (rewardType)
        {
            case RewardWinType.Offline:
                Util.SetText(txtTitle, "Welcome back");
                Util.SetText(txtDesc, "Your workers harvested");
                // Offline tints the background effects and close icon with the title color;
                // ItemsComplete uses its description color instead.
                RefreshBGColor(tcolor.HtmlToColor());
                break;
            case RewardWinType.ItemsComplete:
                Util.SetText(txtTitle, "CONGRATS");
                Util.SetText(txtDesc, "You get free money!");
                tcolor = "B164FF";
                bcolor = "FFCF98";
                RefreshBGColor(bcolor.HtmlToColor());
                break;
        }
        txtTitle.color = tcolor.HtmlToColor();
        txtDesc.color = bcolor.HtmlToColor();
        txtBaseReward.color = bcolor.HtmlToColor();
    }

    private void RefreshBGColor(Color color)
    {
        outlineBG.effectColor = color;
        shadowBG.effectColor = color;
        imgClose.color = color;
    }

    public double GetReward()
    {
        // Reward types other than Offline and ItemsComplete return 0.
        double reward = 0;
        long off = 0;
        switch (rewardType)
        {
            case RewardWinType.Offline:
                off = Singleton<OfflineMgr>.Instance.CountOffTime();
                reward = Singleton<OfflineMgr>.Instance.GetReward(off);
                break;
            case RewardWinType.ItemsComplete:
                // ItemsComplete uses the fixed value 180 with the current world instead of the
                // measured offline time.
                off = 180;
                reward = Singleton<OfflineMgr>.Instance.GetReward(off, Singleton<WorldMgr>.Instance.curWorldID);
                break;
        }

        return reward;
    }

    public virtual void OpenWindow(RewardWinType _type, Action<bool> _callback = null)
    {
        // Type and callback must be set before opening, since opening leads to RefreshUI reading
        // rewardType.
        rewardType = _type;
        callback = _callback;
        Singleton<WindowMgr>.Instance.OpenWindow<T>();
    }
}
