/*
 * Holds each world's lock state, saved locally as the enum name, and tracks which world is
 * current. WorldMgr.Init builds a WorldInfo per configured world. RefreshCurWorld then records the
 * current world, broadcasts WorldChange and notes the last world that is not locked. Use on an
 * unlocked world calls WorldMgr.RefreshWorldState, which moves the current mark onto that world.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 地图信息
public class WorldInfo
{
    private RefWorld refWorld;
    public int Index;
    const string WORLD_STATE_KEY = "World_{0}_State";

    // 默认不解锁
    private WorldState m_state;
    public WorldState State
    {
        get { return m_state; }
        set
        {
            m_state = value;
            LocalSave.SetString(string.Format(WORLD_STATE_KEY, Index), m_state.ToString());
        }
    }

    public WorldInfo(RefWorld _refWorld)
    {
        refWorld = _refWorld;
        Index = refWorld.Index;
        m_state = WorldState.Lock;
        // With nothing saved, the default Lock text is what gets parsed.
        Enum.TryParse<WorldState>(LocalSave.GetString(string.Format(WORLD_STATE_KEY, Index), WorldState.Lock.ToString()), out m_state);
        // World 1001 is unlocked and made current on first load. This runs while InitDic is still
        // filling worldDic, so the RefreshWorldState pass sees only the worlds already added.
        if (Index == 1001 && State == WorldState.Lock)
        {
            Unlock();
            Use();
        }
    }

    public void Unlock()
    {
        State = WorldState.Unlock;
    }

    public void Use()
    {
        // Only an Unlock world changes; Lock and Cur are left as they are.
        switch (State)
        {
            case WorldState.Lock:
                break;
            case WorldState.Unlock:
                State = WorldState.Cur;
                Singleton<WorldMgr>.Instance.RefreshWorldState(this);
                break;
            case WorldState.Cur:
                break;
            default:
                break;
        }
    }

    // 是否可以解锁
    public bool NextUnlock()
    {
        // True when this world is still locked and the world one index lower exists and is not
        // locked.
        WorldInfo lastInfo = Singleton<WorldMgr>.Instance.GetWorldInfo(Index - 1);
        bool canNextUnlock = lastInfo != null && lastInfo.State != WorldState.Lock;
        return State == WorldState.Lock && canNextUnlock;
    }

    public bool CanUnlock()
    {
        // A world qualifies when it is locked and the previous world's item, looked up by that
        // world's index, has reached its maxLv. A world with no predecessor always returns false.
        WorldInfo lastWorldInfo = Singleton<WorldMgr>.Instance.GetWorldInfo(Index - 1);
        if (lastWorldInfo != null)
        {
            ItemsInfo itemInfo = Singleton<ItemsMgr>.Instance.GetInfo(lastWorldInfo.Index);
            return State == WorldState.Lock && itemInfo.ItemLv >= itemInfo.maxLv;
        }
        return false;
    }
}


public class WorldMgr : Singleton<WorldMgr>
{
    public Dictionary<int, WorldInfo> worldDic = new Dictionary<int, WorldInfo>();

    public int curWorldID;
    public int lastCanUseWorldID;

    public void Init()
    {
        InitDic();
        InitMsg();
    }

    public void Clear()
    {
        ClearMsg();
    }

    void InitMsg()
    {

    }

    void ClearMsg()
    {

    }

    void InitDic()
    {
        foreach (RefWorld refWorld in RefWorld.cacheMap.Values)
        {
            int worldID = refWorld.Index;
            if (!worldDic.ContainsKey(worldID))
            {
                worldDic.Add(worldID, new WorldInfo(refWorld));
            }
        }

        RefreshCurWorld();
    }

    public WorldInfo GetWorldInfo(int worldID)
    {
        if (worldDic.ContainsKey(worldID))
        {
            return worldDic[worldID];
        }
        return null;
    }

    // 刷新当前解锁信息
    public void RefreshCurWorld()
    {
        // Iterates in dictionary order, so lastCanUseWorldID ends as the last non-locked world
        // visited, and WorldChange is sent for every Cur world found.
        foreach (var KP in worldDic)
        {
            // 能使用的区间
            if (KP.Value.State == WorldState.Cur)
            {
                curWorldID = KP.Value.Index;
                Send.SendMsg(SendType.WorldChange, curWorldID);
            }

            if (KP.Value.State != WorldState.Lock)
            {
                lastCanUseWorldID = KP.Value.Index;
            }
        }
    }

    public void RefreshWorldState(WorldInfo _info)
    {
        foreach (var KP in worldDic)
        {
            var info = KP.Value;
            if (info.State == WorldState.Unlock || info.State == WorldState.Cur)
            {
                // Every unlocked or current world becomes Unlock except _info, which becomes Cur.
                // Locked worlds are skipped, and the State setter saves each change.
                info.State = info == _info ? WorldState.Cur : WorldState.Unlock;
            }
        }
        RefreshCurWorld();
    }
}
