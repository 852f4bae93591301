/*
 * One worker ant as a timed state machine: Idle, OutHole, Walk, Loading, optional SeekItems and
 * Loading repeats, Back, IntoHole, then Idle again. Each m_Update adds frame time, scaled by
 * GetSpeed, to curTime until it reaches the group's duration for the state, then NextState moves
 * on. itemsPieceList holds the piece IDs the ant has claimed, up to its group's Strength. The ant
 * pays out on reaching IntoHole and claims a new piece for the next trip. The group must be set
 * before updating, since timing, speed and payment all read it.
 */
using System.Collections.Generic;
using UnityEngine;

public class AntInfo
{
    public int index;
    public AntGroup group;
    public AntState m_state;
    public float curTime;
    float idleTime = 5, walkTime = 10, loadingTime = 10;
    /// <summary>
    /// Staggers idle starts: the ant with index 3 starts at -2.25 and so waits 2.25 + 0.5 seconds
    /// before leaving.
    /// </summary>
    public float offsetTime = 0.75f;
    public int curPieceIndex = 0;
    public List<int> itemsPieceList = new List<int>();
    public bool newAdd;
    public AntType antType;

    public void Init(AntType _type,int _index, AntState _state = AntState.Idle,bool _newAdd = false)
    {
        antType = _type;
        index = _index;
        m_state = _state;
        newAdd = _newAdd;
    }

    public virtual void SetGroup(AntGroup _group)
    {
        group = _group;
        if (newAdd)
        {
            SeekItems();
            // A newly added ant starts already outside: it walks to a piece if one was found,
            // otherwise it heads back.
            m_state = GetPieceCount() > 0 ? AntState.Walk : AntState.Back;
        }

        // Only an idle ant gets the negative stagger. Ants placed in Walk or Back start at 0.
        curTime = m_state == AntState.Idle ? -index * offsetTime : 0;
    }

    public virtual void Reset()
    {
        m_state = AntState.Idle;
        curTime = -index * offsetTime;
        curPieceIndex = 0;
        itemsPieceList.Clear();
        newAdd = false;
    }

    public virtual void m_Update()
    {
        switch (m_state)
        {
            case AntState.Idle:
                // Idle time counts only while the ant holds a piece, so with no pieces available
                // the ant waits in the hole.
                if (GetPieceCount() > 0)
                {
                    curTime += Time.deltaTime;
                    if (curTime >= group.GetMaxTime(m_state))
                    {
                        curTime = 0;
                        NextState();
                        // Returning here skips SendMsg on the frame a state ends. The next frame
                        // reports the new state from curTime 0.
                        return;
                    }
                }
                break;
            default:
                // Only Walk and Back are scaled by GetSpeed. All other states run at speed 1.
                curTime += Time.deltaTime * GetSpeed();
                if (curTime >= group.GetMaxTime(m_state,newAdd))
                {
                    curTime = 0;
                    NextState();
                    return;
                }
                break;
        }

        SendMsg();
    }

    public virtual void SendMsg()
    {
        // Reports -1 when the current slot is past the list or no valid piece is held.
        int pieceID = curPieceIndex < itemsPieceList.Count && GetPieceCount() > 0 ? itemsPieceList[curPieceIndex] : -1;
        Send.SendMsg(SendType.AntMsg, index, m_state, curTime, group.GetMaxTime(m_state,newAdd), pieceID, newAdd, group.antData.MoveSpeed);
    }

    public virtual float GetSpeed()
    {
        float speed = 1;
        AntState state = m_state;
        switch (state)
        {
            case AntState.Walk:
            case AntState.Back:
                // Both the reward and the tap boost give the same 1.5x. Example: MoveSpeed 1.2
                // becomes 1.8.
                speed = group.antData.MoveSpeed * ((group.doubleSpeed || group.clickAcc) ? 1.5f : 1);
                break;
        }

        return speed;
    }

    public virtual void NextState()
    {
        switch (m_state)
        {
            case AntState.Idle:
                m_state = AntState.OutHole;
                break;

            case AntState.OutHole:
                m_state = AntState.Walk;
                break;

            case AntState.Walk:
                m_state = AntState.Loading;
                break;

            case AntState.Loading:
                // Claims one more piece if Strength allows, then moves to the next slot. With
                // Strength 2 and [p], this gives [p,q] and slot 1, so the ant goes to SeekItems
                // and loads again. On the next pass no piece is added, slot 2 is past the end, and
                // the ant goes Back.
                newAdd = false;
                SeekItems();
                curPieceIndex++;
                if (GetPieceCount() > 1 && curPieceIndex < itemsPieceList.Count && itemsPieceList[curPieceIndex] >= 0)
                {
                    m_state = AntState.SeekItems;
                    break;
                }

                m_state = AntState.Back;
                break;

            case AntState.SeekItems:
                m_state = AntState.Loading;
                break;

            case AntState.Back:
                m_state = AntState.IntoHole;
                break;

            case AntState.IntoHole:
                newAdd = false;
                // Pays for the trip, then claims the first piece of the next trip, so the Idle
                // check above can let the ant leave again.
                AddItems();
                SeekItems();
                curTime = -index * offsetTime;
                m_state = AntState.Idle;
                break;
        }
    }

    public virtual void SeekItems()
    {
        // Claims at most one piece per call, and only when the group reports a valid ID (0 or
        // more).
        int strength = group.antData.Strength;
        if (itemsPieceList.Count < strength)
        {
            int pieceID = group.GetItemsPieceID();
            if (pieceID >= 0)
            {
                itemsPieceList.Add(pieceID);
            }
        }
    }

    public void AddItems()
    {
        if (itemsPieceList.Count >= 0)
        {
            int count = GetPieceCount();
            // One payment per trip however many pieces were carried. The piece count goes only
            // into the AntAddItems message.
            if (count > 0)
            {
                Send.SendMsg(SendType.AntAddItems, group.worldID, count);
                AddCash();
            }
            curPieceIndex = 0;
            itemsPieceList.Clear();
        }
    }

    public virtual void AddCash()
    {
        // Example: perIncome 500 with doubleCash pays 1000 gold.
        double count = group.perIncome * (group.doubleCash ? 2 : 1);
        Singleton<CurrencyMgr>.Instance.AddGold(count, false);
        Send.SendMsg(SendType.AddCash, count);
        Singleton<SettingsMgr>.Instance.Vibrate(VibrateType.Little);
    }

    public int GetPieceCount()
    {
        int count = 0;
        for (int index = 0; index < itemsPieceList.Count; index++)
        {
            if (itemsPieceList[index] >= 0)
            {
                count++;
            }
        }
        return count;
    }
}
