using System;
using System.Collections.Generic;

public class HBSDKMgr : Singleton<HBSDKMgr>
{
    public const int REWARD_ID_AIR = 1;
    public const int REWARD_ID_CLICKUI = 2;
    public const int REWARD_ID_DOUBLE = 3;
    public const int REWARD_ID_PERMANENT = 4;
    public const int REWARD_ID_PROPS = 5;

    public int curHBCount;
    public int curFBCount;
    public List<string> AnnouncementList = new List<string>();
    public List<HBWithDrawConfig> withDrawList = new List<HBWithDrawConfig>();
    public List<HBWithDrawRecordData> recordList = new List<HBWithDrawRecordData>();

    public void Init() { }
    public void ShowAd(string spaceName, Action success, Action fail) { }
    public HBConfig GetHBConfig(int rewardID) { return null; }
    public void GetHBReward(string configId, bool isVideo, Action<HBGetResult> callback) { }
    public void ChangeCurHBCount(int count) { }
    public void CloseHBWindow(string configId) { }
    public int GetBeansAmount() { return curHBCount; }
    public int GetClickReward(int level) { return 0; }
    public float GetHBCD(HBCDType type) { return 60; }
    public void GetWithDrawConfigList(bool refresh) { }
    public void GetWithdrawRecord() { }
    public bool IsBonusShow() { return false; }
    public bool IsWXBind() { return false; }
    public bool IsWithdrawRedotShow() { return false; }
    public void OnRedPacketOpen(string configId) { }
    public void SendEvent(string eventName, string json) { }
    public void SendReward(int sourceId, string eventName) { }
    public void WXBind() { }
    public void WithDraw(int id) { }
    public void HBBeansAddCallback(string json) { }
    public void HBGetResultCallback(string json) { }
    public void WithDraw(string json) { }
    public void WithDraw_Record(string json) { }
    public void LvRewardCallback(string json) { }
    public void ADCallback(string action, string json) { }
    public void WXBindCallBack(string json) { }
    public void Totast(string json) { }
}
