/*
 * Offers Double Cash, Double Speed and Ant Squad in turn, one at a time: waitTime after the last
 * one ended, the next is shown. The offer or reward in hand runs each frame; AllSquadAntIdle ends
 * the squad.
 */
using System.Collections.Generic;
using UnityEngine;

public class DoubleRewardMgr : Singleton<DoubleRewardMgr>
{
    Dictionary<DoubleRewardType, DoubleRewardInfo> infoDic = new Dictionary<DoubleRewardType, DoubleRewardInfo>();
    List<DoubleRewardType> typeList = new List<DoubleRewardType> { DoubleRewardType.Cash, DoubleRewardType.Speed, DoubleRewardType.Ant };
    DoubleRewardInfo curInfo;
    int nextIndex;
    float curTime;
    float waitTime = 30;

    public void Init()
    {
        foreach (DoubleRewardType type in typeList)
        {
            infoDic[type] = new DoubleRewardInfo(type);
        }
        Send.RegisterMsg(SendType.AllSquadAntIdle, AllSquadAntIdle);
    }

    public void Clear()
    {
        Send.UnregisterMsg(SendType.AllSquadAntIdle, AllSquadAntIdle);
    }

    private void AllSquadAntIdle(object[] objs)
    {
        GetInfo(DoubleRewardType.Ant)?.Stop();
    }

    public void Update()
    {
        if (curInfo != null && curInfo.IsActive())
        {
            curInfo.m_Update();
            return;
        }

        curTime += Time.deltaTime;
        if (curTime >= waitTime)
        {
            curTime = 0;
            curInfo = infoDic[typeList[nextIndex]];
            nextIndex = (nextIndex + 1) % typeList.Count;
            curInfo.Show();
        }
    }

    public DoubleRewardInfo GetInfo(DoubleRewardType type)
    {
        infoDic.TryGetValue(type, out DoubleRewardInfo info);
        return info;
    }
}
