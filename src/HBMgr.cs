/*
 * Coordinates red packet popups. A non-forced interstitial packet appears at most once per 20
 * seconds, and only while the reward window is closed. UI clicks are throttled to one every half
 * second. ShowWindow and ShowHBInterAD store a single shared result callback, which GetHBResult
 * invokes once and then clears. Two tutorial flags are loaded from LocalSave in Init and written
 * back whenever their properties are set.
 */
using UnityEngine;

/// <summary>
/// 红包
/// </summary>
public class HBMgr : SingletonMonoBehavior<HBMgr>
{
    bool hbADReady = true;
    float curADReadyTime;
    float maxADReadyTime = 20;

    //使用接口时，需设置状态（true 已领取红包，false 未领取）
    public bool HBRedeemClick
    {
        get => m_hbRedeemClick;
        set
        {
            m_hbRedeemClick = value;
            LocalSave.SetBool(HBREDEEM_CLICK_TUTORIAL, value);
        }
    }
    bool m_hbRedeemClick;

    public bool HBRedeem
    {
        get => m_hbRedeem;
        set
        {
            m_hbRedeem = value;
            LocalSave.SetBool(HBREDEEM_TUTORIAL, value);
        }
    }
    bool m_hbRedeem;

    //修改红包提现红点显示（ture：显示袋子上的红点， false：不显示袋子上的红点）
    //可用于显示提现界面的红点
    public bool HBDotTip;

    //用于刷新开红包的记录
    public bool canRefreshRecord;

    //是否展示日常任务按钮
    public bool ShowHBDailyBtn;

    string HBREDEEM_CLICK_TUTORIAL = "HBReddemClick";
    string HBREDEEM_TUTORIAL = "HBReddem";

    public void Init()
    {
        // Init assigns the backing fields directly, so loading does not write the same values
        // straight back to LocalSave.
        m_hbRedeemClick = LocalSave.GetBool(HBREDEEM_CLICK_TUTORIAL, false);
        m_hbRedeem = LocalSave.GetBool(HBREDEEM_TUTORIAL, false);
        ShowHBDailyBtn = Singleton<HBSDKMgr>.Instance.IsBonusShow();
        RefreshDotTip();
    }

    void Start()
    {
        Init();
        Singleton<HBSDKMgr>.Instance.Init();
    }

    void Update()
    {
        // The timer counts up to maxADReadyTime. With the default of 20, the gate reopens 20
        // seconds after the last interstitial was shown, which is about 1200 frames at 60 fps.
        if (!hbADReady)
        {
            curADReadyTime += Time.deltaTime;
            if (curADReadyTime >= maxADReadyTime)
            {
                curADReadyTime = 0;
                hbADReady = true;
            }
        }

        // curClickTime can end slightly below zero, because CountClick only checks that it is no
        // longer positive.
        if (curClickTime > 0)
        {
            curClickTime -= Time.deltaTime;
        }
    }

    public bool IsHBInterADReady()
    {
        return hbADReady;
    }

    System.Action<bool> successAction;

    /// <summary>
    /// 显示插屏红包
    /// </summary>
    /// <param name="force"></param>
    public void ShowHBInterAD(int rewardID, bool force = false, System.Action<bool> _action = null)
    {
        // 不强制的插屏红包不顶掉已打开的红包弹窗
        if ((!hbADReady || BaseWindowWrapper<HBRewardWindow>.Instance.gameObject.activeSelf) && !force)
        {
            return;
        }

        // The stored callback is replaced before the config check, so an early return below still
        // discards any earlier callback.
        successAction = _action;
        HBConfig config = Singleton<HBSDKMgr>.Instance.GetHBConfig(rewardID);

        // A missing or zero-value config leaves the cooldown untouched, so the next call can try
        // again immediately.
        if (config == null || config.value <= 0)
        {
            return;
        }
        else
        {
            hbADReady = false;
            curADReadyTime = 0;

            BaseWindowWrapper<HBRewardWindow>.Instance.ShowWindow(config);
        }
    }

    /// <summary>
    /// 显示插屏红包
    /// </summary>
    public void ShowWindow(HBConfig config, System.Action<bool> _action = null)
    {
        // Unlike ShowHBInterAD, this path neither checks nor starts the interstitial cooldown.
        successAction = _action;
        BaseWindowWrapper<HBRewardWindow>.Instance.ShowWindow(config);
    }

    /// <summary>
    /// 显示地块红包
    /// </summary>
    /// <param name="config"></param>
    public void ShowTouchHB(HBConfig config, float disableTime = 15f)
    {
        Vector3 mainPos = BaseWindowWrapper<MainWindow>.Instance.transform.position;
        Send.SendMsg(SendType.SetFlyHBTarget, config, 1, mainPos, false, 1, false, disableTime);
    }

    /// <summary>
    /// 获取红包结果
    /// </summary>
    /// <param name="success"></param>
    public void GetHBResult(bool success)
    {
        // Clearing the callback after calling it means each stored callback fires at most once.
        successAction?.Invoke(success);
        successAction = null;
    }

    /// <summary>
    /// 刷新提现入口红点
    /// </summary>
    public void RefreshDotTip()
    {
        HBDotTip = Singleton<HBSDKMgr>.Instance.IsWithdrawRedotShow();
    }

    float coolDownTime = 0.5f;
    float curClickTime;

    /// <summary>
    /// 点击计数器（UI 上点击触发）
    /// </summary>
    public void CountClick(Vector3 clickPos, bool isAc = false)
    {
        // Clicks within coolDownTime of the last accepted click are ignored completely, including
        // the reward lookup.
        if (curClickTime <= 0)
        {
            curClickTime = coolDownTime;
            // This call is not forced, so it is skipped while the cooldown runs or the reward
            // window is open.
            ShowHBInterAD(HBSDKMgr.REWARD_ID_CLICKUI, false, null);

            if (isAc)
            {
                int count = Singleton<HBSDKMgr>.Instance.GetClickReward(Singleton<WorldMgr>.Instance.curWorldID - 1000);
                // Only a positive count spawns the pooled effect at the click position under the
                // modal canvas and adds that count to the current total.
                if (count > 0)
                {
                    Vector3 newPos = clickPos;
                    Transform parent = UIRootTwoD.Instance.modalCanvas.transform;
                    GameObject go = SingletonMonoBehavior<ObjPool>.Instance.GetGO("HB", "FxHB", parent, true, true);
                    go.GetComponent<FXHBProxy>().Show(newPos, count);
                    Singleton<HBSDKMgr>.Instance.ChangeCurHBCount(count);
                }
            }
        }
    }
}
