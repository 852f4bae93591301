/*
 * Keeps one pooled world object per world ID and shows only the current one. The world is loaded
 * at Init and again on each WorldChange message. A world's object is created the first time it is
 * needed and is reused afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldCtrl : SingletonMonoBehavior<WorldCtrl>
{
    Dictionary<int, GameObject> worldDic = new Dictionary<int, GameObject> { };
    private int lastWorldID;
    public void Init()
    {
        LoadWorld(Singleton<WorldMgr>.Instance.curWorldID);
        InitMsg();
    }

    private void OnDestroy()
    {
        ClearMsg();
    }

    private void InitMsg()
    {
        Send.RegisterMsg(SendType.WorldChange, WorldChange);
    }

    private void ClearMsg()
    {
        Send.UnregisterMsg(SendType.WorldChange, WorldChange);
    }

    private void WorldChange(object[] objs)
    {
        int worldID = (int)objs[0];
        LoadWorld(worldID);
    }

    private void LoadWorld(int worldID)
    {
        // Asking for the world already shown does nothing.
        if (lastWorldID == worldID)
        {
            return;
        }

        // Hides the previous world before making the new one active.
        if (worldDic.ContainsKey(lastWorldID))
        {
            worldDic[lastWorldID].SetActive(false);
        }

        lastWorldID = worldID;

        if (!worldDic.ContainsKey(worldID))
        {
            // Created once per world from the pool and cached, so returning to a world reuses its
            // object.
            worldDic.Add(worldID, SingletonMonoBehavior<ObjPool>.Instance.GetGO("World", "World_" + worldID, transform));
        }

        if (worldDic.ContainsKey(worldID))
        {
            worldDic[worldID].SetActive(true);
        }
    }
}
