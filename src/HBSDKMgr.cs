/*
 * Bridges the game and the red packet and ad SDK. Queries go straight to HBSdkNative. Answers
 * arrive as JSON through the callback methods, which XSSdkCallback invokes. Each callback
 * deserializes the JSON with Newtonsoft, updates the cached counts and lists, and broadcasts a
 * Send message. Init creates XSSdkCallback if it is absent and loads beans, announcements,
 * withdraw configs and records.
 */
using System;
using System.Collections.Generic;
using HBSdk;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// 红包/广告 SDK 的桥：向 SDK 询问和请求，SDK 的回答由 XSSdkCallback 转到这里
/// </summary>
public class HBSDKMgr : Singleton<HBSDKMgr>
{
    /// <summary>
    /// These reward ids are passed to the SDK, and HBDropCtrl uses REWARD_ID_DROP.
    /// </summary>
    public const int REWARD_ID_AIR = 1;
    public const int REWARD_ID_CLICKUI = 2;
    public const int REWARD_ID_DOUBLE = 3;
    public const int REWARD_ID_PERMANENT = 4;
    public const int REWARD_ID_PROPS = 5;
    public const int REWARD_ID_DROP = 6;

    //界面上的珠宝数：服务器领取时就记上，飞到计数器时这里才加
    public int curHBCount;
    public int curFBCount;
    public List<string> AnnouncementList = new List<string>();
    public List<HBWithDrawConfig> withDrawList = new List<HBWithDrawConfig>();
    public List<HBWithDrawRecordData> recordList = new List<HBWithDrawRecordData>();

    //按请求顺序等待结果的广告（成功，失败）
    private Queue<KeyValuePair<Action, Action>> adQueue = new Queue<KeyValuePair<Action, Action>>();
    /// <summary>
    /// Holds the callback of the latest GetHBReward, which HBGetResultCallback calls.
    /// </summary>
    private Action<HBGetResult> getResultAction;

    public void Init()
    {
        // The callback object is found by name, so repeated Init calls create it only once.
        if (GameObject.Find("XSSdkCallback") == null)
        {
            new GameObject("XSSdkCallback").AddComponent<XSSdkCallback>();
        }
        curHBCount = HBSdkNative.GetBeans();
        AnnouncementList.Clear();
        AnnouncementList.AddRange(HBSdkNative.GetAnnouncements());
        GetWithDrawConfigList(true);
        GetWithdrawRecord();
        Send.SendMsg(SendType.HBBeansChange);
    }

    public void ShowAd(string spaceName, Action success, Action fail)
    {
        // The pair is queued before the SDK is asked, so an ad answer always finds its pair.
        // Answers are matched to requests first in, first out.
        adQueue.Enqueue(new KeyValuePair<Action, Action>(success, fail));
        HBSdkNative.ShowAd(spaceName);
    }

    public HBConfig GetHBConfig(int rewardID)
    {
        JObject answer = JObject.Parse(HBSdkNative.GetRedPacketConfig(rewardID));
        // The SDK answers with JSON that has code and msg. A nonzero code is logged and gives
        // null, and code 0 is read as the HBConfig.
        if ((int)answer["code"] != 0)
        {
            Debug.LogError("【HBConfig】 :" + answer["msg"]);
            return null;
        }
        return answer.ToObject<HBConfig>();
    }

    /// <summary>
    /// 领取红包：看视频的先播广告，结果在 HBGetResultCallback
    /// </summary>
    public void GetHBReward(string configId, bool isVideo, Action<HBGetResult> callback)
    {
        getResultAction = callback;
        if (isVideo)
        {
            // A video claim goes to the SDK only after the ad finishes. If the ad fails, the
            // caller gets a result with code -1 and no claim is made.
            ShowAd("HB", () => HBSdkNative.ClaimRedPacket(configId, true),
                () => callback?.Invoke(new HBGetResult { code = -1, configId = configId, msg = "视频未播放" }));
        }
        else
        {
            HBSdkNative.ClaimRedPacket(configId, false);
        }
    }

    public void ChangeCurHBCount(int count)
    {
        curHBCount += count;
        Send.SendMsg(SendType.HBBeansChange);
    }

    public void CloseHBWindow(string configId) { HBSdkNative.CloseRedPacket(configId); }
    public int GetBeansAmount() { return HBSdkNative.GetBeans(); }
    public int GetClickReward(int level) { return HBSdkNative.GetClickReward(level); }
    /// <summary>
    /// The cooldown is looked up by the enum's name, "UpLeft" or "Drop".
    /// </summary>
    public float GetHBCD(HBCDType type) { return HBSdkNative.GetCoolDown(type.ToString()); }

    public void GetWithDrawConfigList(bool refresh)
    {
        // withdrawConfigs is itself a JSON string inside the answer, so it is deserialized a
        // second time.
        NewHBWithDrawConfig config = JsonConvert.DeserializeObject<NewHBWithDrawConfig>(HBSdkNative.GetWithdrawConfigs());
        curFBCount = config.fjAccount;
        withDrawList.Clear();
        withDrawList.AddRange(JsonConvert.DeserializeObject<List<HBWithDrawConfig>>(config.withdrawConfigs));
    }

    public void GetWithdrawRecord() { HBSdkNative.GetWithdrawRecords(); }
    public bool IsBonusShow() { return HBSdkNative.IsBonusShow(); }
    public bool IsWXBind() { return HBSdkNative.IsWXBind(); }
    public bool IsWithdrawRedotShow() { return HBSdkNative.IsWithdrawRedot(); }
    public void OnRedPacketOpen(string configId) { HBSdkNative.OpenRedPacket(configId); }
    public void SendEvent(string eventName, string json) { HBSdkNative.SendEvent(eventName, json); }
    /// <summary>
    /// The source id goes into a one-field JSON string: 6 gives "{'sourceId':6}".
    /// </summary>
    public void SendReward(int sourceId, string eventName) { HBSdkNative.SendEvent(eventName, "{'sourceId':" + sourceId + "}"); }
    public void WXBind() { HBSdkNative.WXBind(); }
    public void WithDraw(int id) { HBSdkNative.Withdraw(id); }

    #region SDK 回调
    public void HBBeansAddCallback(string json)
    {
        HBChange change = JsonConvert.DeserializeObject<HBChange>(json);
        // The server's total replaces the local count.
        curHBCount = change.userAmount;
        Send.SendMsg(SendType.HBBeansChange);
    }

    public void HBGetResultCallback(string json)
    {
        HBGetResult result = JsonConvert.DeserializeObject<HBGetResult>(json);
        // The caller sees every result, and HBMgr is told only when code is 0.
        getResultAction?.Invoke(result);
        if (result.code == 0)
        {
            SingletonMonoBehavior<HBMgr>.Instance.GetHBResult(true);
        }
    }

    public void WithDraw(string json)
    {
        HBWithDrawResult result = JsonConvert.DeserializeObject<HBWithDrawResult>(json);
        // With refresh set, configs and records are reloaded before the result is broadcast.
        if (result.refresh)
        {
            GetWithDrawConfigList(true);
            GetWithdrawRecord();
        }
        Send.SendMsg(SendType.HBWithDraw, result);
    }

    public void WithDraw_Record(string json)
    {
        HBWithDrawRecord record = JsonConvert.DeserializeObject<HBWithDrawRecord>(json);
        // On an error code the old record list is kept.
        if (record.code != 0)
        {
            Debug.LogError("【WithDrawRecord】 :" + record.msg);
            return;
        }
        recordList.Clear();
        // data is a JSON string of its own, parsed into the record list.
        recordList.AddRange(JsonConvert.DeserializeObject<List<HBWithDrawRecordData>>(record.data));
        Send.SendMsg(SendType.HBWithDrawRecord);
    }

    public void LvRewardCallback(string json)
    {
        HBChange change = JsonConvert.DeserializeObject<HBChange>(json);
        curHBCount = change.userAmount;
        // The message carries the amount added, not the new total.
        Send.SendMsg(SendType.GetHB, change.addAmount);
    }

    public void ADCallback(string action, string json)
    {
        // "ad_play" only marks the start and leaves the queue as it is. With an empty queue, an
        // answer is ignored.
        if (action == "ad_play" || !adQueue.TryDequeue(out KeyValuePair<Action, Action> ad))
        {
            return;
        }
        // Each other answer uses up one queued pair: "ad_over" runs the success action, and
        // anything else runs the failure one.
        if (action == "ad_over")
        {
            ad.Key?.Invoke();
        }
        else
        {
            ad.Value?.Invoke();
        }
    }

    public void WXBindCallBack(string json)
    {
        Send.SendMsg(SendType.WXBindMsg, JsonConvert.DeserializeObject<WXBindInfo>(json));
    }

    public void Toast(string json)
    {
        BaseWindowWrapper<MsgTipWindow>.Instance.ShowTip(JsonConvert.DeserializeObject<ToastMsg>(json).msg);
    }
    #endregion
}
