/*
 * Shows a cash reward popup driven by an HBConfig, whose type (0 to 3) decides which buttons
 * appear and how the reward is claimed. ShowWindow receives or looks up the config, and OpenWindow
 * validates it, reports PopOpen and picks the shown reward. OpenWindow then opens the window
 * through WindowMgr, so OnPreOpen and RefreshUI run on that config. The ad and collect buttons ask
 * HBSDKMgr.GetHBReward for the reward and pass GetResult as the callback; on success SuccessAD
 * starts the fly effect and closes the window. The button handlers set isAD and SuccessAD reads
 * it, so the two share that state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HBRewardWindow : BaseWindowWrapper<HBRewardWindow>
{
    private Text txtHB;
    private Button btnClose;
    private Button btnAD;
    private Image imgAD;
    private Text txtADDesc;
    private Button btnCollect;
    private Text txtCollect;

    public bool doubleBonus = false;

    private int reward;
    private int rewardID;
    private HBConfig hbConfig = null;
    /// <summary>
    /// Set true by the ad button and false by the collect button and by each opening; SuccessAD
    /// reads it to decide whether a type 3 reward comes from videovalue.
    /// </summary>
    private bool isAD = false;

    private Transform hbMoney;
    private Text txtMoneyTip;

    protected override void InitCtrl()
    {
        txtHB = Util.GetChildControl<Text>(this.gameObject, "imgBG/txtCoin");
        btnClose = Util.GetChildControl<Button>(this.gameObject, "imgBG/btnClose");
        btnAD = Util.GetChildControl<Button>(this.gameObject, "imgBG/btnAD");
        imgAD = Util.GetChildControl<Image>(this.gameObject, "imgBG/btnAD/imgAD");
        txtADDesc = Util.GetChildControl<Text>(this.gameObject, "imgBG/btnAD/txtTip");
        btnCollect = Util.GetChildControl<Button>(this.gameObject, "imgBG/btnCollect");
        txtCollect = Util.GetChildControl<Text>(this.gameObject, "imgBG/btnCollect/txtTip");

        hbMoney = Util.GetChildControl<Transform>(this.gameObject, "imgBG/layout/HBMoney");
        txtMoneyTip = Util.GetChildControl<Text>(this.gameObject, "imgBG/layout/HBMoney/txtTip");
    }

    protected override void OnPreOpen()
    {
        // Cleared on every opening so an ad click from an earlier popup cannot reach this popup's
        // SuccessAD.
        isAD = false;
        RefreshUI();
    }


    protected override void OnOpen()
    {
        if(hbConfig != null)
        {
            // Type 2 opens with the close button hidden (see RefreshUI); DelayClose shows it one
            // second later.
            if (hbConfig.type == 2)
            {
                CoDelegator.Coroutine(DelayClose());
            }
        }
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    protected override void InitMsg()
    {
        btnClose.onClick.AddListener(OnCloseClick);
        btnAD.onClick.AddListener(OnADClick);
        btnCollect.onClick.AddListener(OnCollectClick);
    }





    protected override void ClearMsg()
    {
        btnClose.onClick.RemoveListener(OnCloseClick);
        btnAD.onClick.RemoveListener(OnADClick);
        btnCollect.onClick.RemoveListener(OnCollectClick);
    }

    // 点击关闭按钮
    private void OnCloseClick()
    {
        // Only configs with a configId are reported to HBSDKMgr as closed and as PopClose, but the
        // window is closed and HBMgr gets a false result in every case.
        if (hbConfig != null && !string.IsNullOrEmpty(hbConfig.configId))
        {
            Singleton<HBSDKMgr>.Instance.CloseHBWindow(hbConfig.configId);
            Singleton<HBSDKMgr>.Instance.SendReward(hbConfig.sourceId, "PopClose");
        }
        Singleton<WindowMgr>.Instance.CloseWindow<HBRewardWindow>();
        SingletonMonoBehavior<HBMgr>.Instance.GetHBResult(false);
    }

    // 点击AD按钮
    private void OnADClick()
    {
        isAD = true;
        if (hbConfig != null)
        {
            if (!string.IsNullOrEmpty(hbConfig.configId))
            {
                // Type 0 makes no request here; types 1 and 3 pass true and type 2 passes false to
                // GetHBReward, and each answer arrives in GetResult.
                switch (hbConfig.type)
                {
                    case 0:
                        break;
                    case 1:
                    case 3:
                        Singleton<HBSDKMgr>.Instance.GetHBReward(hbConfig.configId, true, GetResult);
                        break;
                    case 2:
                        Singleton<HBSDKMgr>.Instance.GetHBReward(hbConfig.configId, false, GetResult);
                        break;
                }
            }           
        }
    }


    // 获取奖励结果
    private void GetResult(HBGetResult _result)
    {
        // Only code 0 counts as success; any other code just logs msg and leaves the popup open.
        if (_result.code == 0)
        {
            SuccessAD();
        }
        else
        {
            Debug.LogError("【HBResult】 :" + _result.msg);
        }
    }

    // 获取成功
    private void SuccessAD()
    {
        Vector3 fromPos = transform.position;
        if (hbConfig.type == 3 && isAD)
        {
            reward = hbConfig.videovalue;
        }
        else if (hbConfig.type == 3)
        {
            reward = hbConfig.value;
        }
        // The popup's world position is the start point of the fly effect; the other arguments are
        // handed to the SetFlyHBTarget listener as they stand.
        Send.SendMsg(SendType.SetFlyHBTarget, null, reward, fromPos, true, 1, false, 1f);
        Singleton<WindowMgr>.Instance.CloseWindow<HBRewardWindow>();
    }

    // 点击"直接领取"按钮（没有看广告，直接领取奖励）
    private void OnCollectClick()
    {
        isAD = false;
        // Only type 3 shows this button: it claims the reward with false and reports PopFree,
        // while any other type acts like the close button.
        switch (hbConfig.type)
        {
            case 3:
                {
                    Singleton<HBSDKMgr>.Instance.GetHBReward(hbConfig.configId, false, GetResult);
                    Singleton<HBSDKMgr>.Instance.SendReward(hbConfig.sourceId, "PopFree");
                }
                break;
            default:
                {
                    OnCloseClick();
                }
                break;
        }
    }


    // 刷新界面
    private void RefreshUI()
    {
        txtHB.text = AcNumMgr.ACNum(reward);
        float mul = hbConfig.doublevalue;
        // Rounds the combined amount down to one decimal place after dividing by 10000: curHBCount
        // 12345 plus videovalue 500 gives 12.845, cast to 12, then 1.2.
        float videoCount = (Singleton<HBSDKMgr>.Instance.curHBCount + hbConfig.videovalue) / 1000f;
        videoCount = (int)videoCount / 10f;
        // The multiplier wording is used only when doublevalue is above 1 and the type is not 2.
        txtMoneyTip.text = "<color='#2FDC7E'>" + (mul > 1 && hbConfig.type != 2 ? mul + "倍领取" : "领取") + "</color>后可兑换" + videoCount +"元";
        // The ad icon is hidden only for type 2, the close button starts visible only for types 0
        // and 1, and the collect button is shown only for type 3.
        imgAD.gameObject.SetActive(hbConfig.type != 2);
        btnClose.gameObject.SetActive(hbConfig.type == 0 || hbConfig.type == 1);
        switch (hbConfig.type)
        {
            case 0: break;
            case 1: txtADDesc.text = "领取" + AcNumMgr.ACNum(reward); break;
            case 2: txtADDesc.text = "直接领取"; break;
            case 3: txtADDesc.text = "领取" + AcNumMgr.ACNum(hbConfig.videovalue); txtCollect.text = "直接领取"; break;
        }

        btnCollect.gameObject.SetActive(hbConfig.type == 3);
    }

    IEnumerator DelayClose()
    {
        // Started by OnOpen for type 2 popups; after one second the close button is shown.
        yield return new WaitForSeconds(1);
        btnClose.gameObject.SetActive(true);
        CoDelegator.StopCoroutineEx(DelayClose());
    }

    public void ShowWindow(int rewardID)
    {
        // If no config matches the id, OpenWindow logs an error and opens nothing.
        hbConfig = Singleton<HBSDKMgr>.Instance.GetHBConfig(rewardID);
        OpenWindow();
    }

    public void ShowWindow(HBConfig _config)
    {
        hbConfig = _config;

        // Type 0 rewards with a configId are claimed at once and the popup is not opened from
        // here.
        if (hbConfig != null && !string.IsNullOrEmpty(hbConfig.configId) && hbConfig.type == 0)
        {
            reward = hbConfig.videovalue;
            Singleton<HBSDKMgr>.Instance.GetHBReward(hbConfig.configId, true, GetResult);
        }
        else
        {
            OpenWindow();
        }
    }

    private void OpenWindow()
    {
        // A missing config, or one whose value is 0 or less, is rejected before anything is
        // reported.
        if (hbConfig == null || hbConfig.value <= 0)
        {
            Debug.LogError("【HBWindow】: config is null");
            return;
        }
        Singleton<HBSDKMgr>.Instance.SendReward(hbConfig.sourceId, "PopOpen");
        // Types 1 and 3 show videovalue as the reward and every other type shows value; RefreshUI
        // reads this when the window opens.
        switch(hbConfig.type)
        {
            case 1:
            case 3: reward = hbConfig.videovalue; break;
            default: reward = hbConfig.value; break;
        }
        Singleton<HBSDKMgr>.Instance.OnRedPacketOpen(hbConfig.configId);
        Singleton<WindowMgr>.Instance.OpenWindow<HBRewardWindow>();
    }
}
