/*
 * From time to time picks a super ant type and shows its panel. UseSuperAnt (the panel's window,
 * after its ad) sends GetCount ants of that type out of the hole; they work for workTime, then
 * finish their trip and go home. Their AntInfo runs here each frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class SuperAntMgr : Singleton<SuperAntMgr>
{
    public AntType curUseType = AntType.None;

    private List<AntType> typeList = new List<AntType> { AntType.Flash, AntType.Hulk };
    private List<SuperAntInfo> antList = new List<SuperAntInfo>();
    private int antIndex;
    private float curTime;
    /// <summary>
    /// Seconds with no super ants out before the panel is offered; curTime counts only while
    /// antList is empty.
    /// </summary>
    private float showTime = 90;
    private float workTime;
    /// <summary>
    /// Seconds after UseSuperAnt before every ant's inUse is cleared; workTime is one timer shared
    /// by the whole batch.
    /// </summary>
    private float maxWorkTime = 60;

    public void Init()
    {
        Send.RegisterMsg(SendType.UseSuperAnt, UseSuperAnt);
        Send.RegisterMsg(SendType.WorldChange, WorldChange);
        Send.RegisterMsg(SendType.ItemsComplete, ItemsComplete);
    }

    public void Clear()
    {
        Send.UnregisterMsg(SendType.UseSuperAnt, UseSuperAnt);
        Send.UnregisterMsg(SendType.WorldChange, WorldChange);
        Send.UnregisterMsg(SendType.ItemsComplete, ItemsComplete);
    }

    private void UseSuperAnt(object[] objs)
    {
        AntGroup group = Singleton<AntMgr>.Instance.GetAntGroup(Singleton<WorldMgr>.Instance.curWorldID);
        // Ants are numbered from 1 on each use: GetCount gives 3, so 1, 2, 3; ants already in the
        // list stay.
        antIndex = 0;
        for (int i = 0; i < GetCount(curUseType); i++)
        {
            SuperAntInfo ant = new SuperAntInfo();
            ant.Init(curUseType, ++antIndex);
            ant.SetGroup(group);
            ant.Spawn();
            antList.Add(ant);
        }
        // Restarting here also restarts the work time of any ants still out from before.
        workTime = 0;
    }

    // 换地图时超级蚂蚁随旧地图消失
    private void WorldChange(object[] objs)
    {
        antList.Clear();
    }

    // 物品完成后，工作中的超级蚂蚁和普通蚂蚁一样去找下一个物品的碎片
    private void ItemsComplete(object[] objs)
    {
        foreach (SuperAntInfo ant in antList)
        {
            if (ant.inUse)
            {
                ant.SeekItems();
            }
        }
    }

    public void Update()
    {
        if (antList.Count == 0)
        {
            // With no ants out the panel fires after 90 seconds, and again every 90 seconds while
            // it goes unused.
            curTime += Time.deltaTime;
            if (curTime >= showTime)
            {
                curTime = 0;
                // Int Range excludes the max, so index 0 or 1: Flash or Hulk.
                curUseType = typeList[Random.Range(0, typeList.Count)];
                Send.SendMsg(SendType.ShowSuperAntPanel);
            }
            return;
        }

        workTime += Time.deltaTime;
        // Backwards, so RemoveAt doesn't skip the next ant.
        for (int i = antList.Count - 1; i >= 0; i--)
        {
            SuperAntInfo ant = antList[i];
            // From 60 seconds on, this clears inUse on every ant each frame until each one is
            // home.
            if (workTime >= maxWorkTime)
            {
                ant.inUse = false;
            }
            // 回到洞里的这一帧还要发出最后一条消息，让它的蚂蚁回收
            bool home = !ant.inUse && ant.m_state == AntState.Idle && ant.GetPieceCount() == 0;
            ant.m_Update();
            if (home)
            {
                antList.RemoveAt(i);
            }
        }
    }

    public int GetCount(AntType type)
    {
        // Every type gives 3.
        return 3;
    }

    public static string GetIconStr(AntType type)
    {
        // Enum name plus Icon, e.g. AntType.Hulk gives HulkIcon.
        return type + "Icon";
    }
}
