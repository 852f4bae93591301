/*
 * Runs one world's worker ants and a squad of twelve extra ants, adding workers to match
 * AntData.AntCount and ticking them from m_Update while that world is current. The ants read the
 * reward flags set by SetDoubleType and ClickAcc each frame: doubleCash doubles pay, and
 * doubleSpeed or clickAcc speeds up walking. The group also gives each ant state its duration
 * through GetMaxTime and estimates income per second from those durations. Send messages announce
 * changes in speed boosts and the end of a squad run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AntGroup
{
    public int worldID;
    List<AntInfo> antList = new List<AntInfo> { };
    public AntData antData;
    /// <summary>
    /// The squad is built once in the constructor, so changing this later does not resize it.
    /// </summary>
    int squadAntCount = 12;
    public bool startSquadAnt = false, doubleCash = false, doubleSpeed = false;
    List<SquadAntInfo> squadAntList = new List<SquadAntInfo>();
    public bool clickAcc = false;
    /// <summary>
    /// Cash paid per delivered trip before doubling; the constructor replaces it when the world has
    /// reference data.
    /// </summary>
    public double perIncome = 5;
    /// <summary>
    /// Seconds a tap-triggered speed boost lasts before m_Update switches it off.
    /// </summary>
    float maxAccTime = 2;
    float curAccTime;
    public AntGroup(int _worldID)
    {
        worldID = _worldID;
        RefWorld refWorld = RefWorld.GetRef(worldID);
        if (refWorld != null)
        {
            // Profit acts as a power of ten: Profit 2 gives 5 * 100 = 500 per trip.
            perIncome = 5 * Mathf.Pow(10, refWorld.Profit);
        }
        InitSquadAnt();
    }

    public void SetData(AntData _antData,bool newAdd = false)
    {
        antData = _antData;
        RefreshAntCount(newAdd);
    }

    public void ResetAnt()
    {
        clickAcc = false;
        doubleCash = false;
        doubleSpeed = false;

        for (int index = 0; index < antList.Count; index++)
        {
            antList[index].Reset();
        }

        startSquadAnt = false;
        // Announced before the squad ants reset, whether or not a squad run was active.
        Send.SendMsg(SendType.AllSquadAntIdle);
        for (int index = 0; index < squadAntList.Count; index++)
        {
            squadAntList[index].Reset();
        }
    }

    public void RefreshData()
    {
        RefreshAntCount(true);
    }

    private void RefreshAntCount(bool newAdd = false)
    {
        if (antData != null)
        {
            int count = antData.AntCount;
            for (int index = 0; index < count; index++)
            {
                // This loop only adds ants, so a lower AntCount leaves extra ants in place.
                if (antList.Count <= index )
                {
                    AntInfo ant = new AntInfo();
                    antList.Add(ant);
                    // Init must run before SetGroup, because SetGroup reads newAdd and index.
                    // Indices start at 1 because the ant is added first.
                    ant.Init(AntType.Normal, antList.Count, AntState.Idle, newAdd);
                    ant.SetGroup(this);
                }
            }
            SeekItems();
        }
    }

    private void InitSquadAnt()
    {
        for (int index = 0; index < squadAntCount; index++)
        {
            SquadAntInfo squadAnt = new SquadAntInfo();
            squadAntList.Add(squadAnt);
            squadAnt.Init(AntType.Squad, squadAntList.Count, AntState.Idle);
            squadAnt.SetGroup(this);
        }

    }

    public void m_Update()
    {
        // Only the current world's ants advance, but the squad-idle check and boost timer below
        // run for every group.
        if (worldID == Singleton<WorldMgr>.Instance.curWorldID)
        {
            for (int index = 0; index < antList.Count; index++)
            {
                antList[index].m_Update();
            }

            for (int index = 0; index < squadAntList.Count; index++)
            {
                squadAntList[index].m_Update();
            }
        }

        // Ends a squad run once every squad ant is back in Idle, which lets DoubleReward Ant start
        // it again.
        if(startSquadAnt && CheckAllSquadAntIdle())
        {
            startSquadAnt = false;
            Send.SendMsg(SendType.AllSquadAntIdle);
        }

        // The tap boost times out only while doubleSpeed is off; when doubleSpeed is on, the timer
        // is frozen.
        if (clickAcc && !doubleSpeed)
        {
            curAccTime += Time.deltaTime;

            if(curAccTime >= maxAccTime)
            {
                curAccTime = 0;
                clickAcc = false;
                Send.SendMsg(SendType.AntDoubleSpeed, doubleSpeed, clickAcc);
            }
        }
    }

    public int GetItemsPieceID()
    {
        ItemsInfo _info = Singleton<ItemsMgr>.Instance.GetInfo(worldID);
        if(_info != null)
        {
            return _info.GetPieceID();
        }
        return -1;
    }

    public void SeekItems()
    {
        for (int index = 0; index < antList.Count; index++)
        {
            antList[index].SeekItems();
        }
    }

    public void SetDoubleType( DoubleRewardType type,float progress)
    {
        switch (type)
        {
            case DoubleRewardType.Cash:
                // A progress below 1 means the reward is running. The flag changes only when that
                // differs from the current value.
                if (doubleCash != (progress < 1))//eg.0.98<1
                {
                    doubleCash = progress < 1;
                }
                break;
            case DoubleRewardType.Speed:
                if (doubleSpeed != (progress < 1))
                {
                    doubleSpeed = progress < 1;
                    // The message goes out only when the flag changes, carrying both speed flags.
                    Send.SendMsg(SendType.AntDoubleSpeed, doubleSpeed, clickAcc);
                }
                break;
            case DoubleRewardType.Ant:
                // A second Ant reward during a run is ignored until the squad is idle again.
                if (!startSquadAnt)
                {
                    startSquadAnt = true;
                    StartSquadAnt();
                }
                break;
        }
    }

    public void StartSquadAnt()
    {
        for (int index = 0; index < squadAntList.Count; index++)
        {
            squadAntList[index].StartSeek();
        }
    }

    public bool CheckAllSquadAntIdle()
    {
        for (int index = 0; index < squadAntList.Count; index++)
        {
            if (squadAntList[index].m_state != AntState.Idle)
            {
                return false;
            }
        }

        return true;
    }

    public float GetMaxTime(AntState _state, bool newAdd=false)
    {
        // States without a case fall back to 10 seconds. newAdd is accepted but does not change
        // the result.
        float time = 10;

        switch (_state)
        {
            case AntState.Idle:
                time = 0.5f;
                break;
            case AntState.OutHole:
                time = 1.5f;
                break;
            case AntState.Walk:
                time = 3.5f;
                break;
            case AntState.Loading:
                time = 3.5f;
                break;
            case AntState.SeekItems:
                time = 1;
                break;
            case AntState.Back:
                time = 3.5f;
                break;
            case AntState.IntoHole:
                time = 1.5f;
                break;
        }

        return time;
    }

    public float GetTotalTime()
    {
        float total = 0;
        // Adds the duration of each listed state once: 0.5 + 1.5 + 3.5 + 3.5 + 1 + 3.5 + 1.5 = 15
        // seconds. Enum members not listed add nothing.
        foreach (AntState state in Enum.GetValues(typeof(AntState)))
        {
            switch (state)
            {
                case AntState.Idle:
                case AntState.OutHole:
                case AntState.Loading:
                case AntState.SeekItems:
                case AntState.IntoHole:
                    total += GetMaxTime(state);
                    break;
                case AntState.Walk:
                case AntState.Back:
                    total += GetMaxTime(state);
                    break;
            }
        }
        return total;
    }

    public double GetSecondIncome()
    {
        float time = GetTotalTime();
        // Example: perIncome 5, Strength 2, AntCount 3 gives 5 * 2 * 3 / (15 * 2) = 1 per second.
        // A null antData throws here.
        return perIncome * antData.Strength * antData.AntCount / (time * 2);
    }

    public void ClickAcc()
    {
        // A tap does nothing while doubleSpeed is on. Otherwise it restarts the two-second boost.
        if(doubleSpeed)
        {
            return;
        }

        clickAcc = true;
        curAccTime = 0;
        Send.SendMsg(SendType.AntDoubleSpeed, doubleSpeed, clickAcc);
    }
}
