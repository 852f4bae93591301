/*
 * Mirrors super ants from SuperAntMsg messages. Each message carries one ant's type, index, state,
 * timing, target piece, speed and in-use flag. An ant is created the first time its type and index
 * appear, and is updated by every message. A WorldChange message recycles all ants and empties the
 * map. SuperAntProxy calls Recycle to drop a single entry when that ant retires. Targets are
 * points one unit short of a piece, on the line toward spawnPos, set to ground height.
 */
using System.Collections.Generic;
using UnityEngine;

public class SuperAntCtrl : SingletonMonoBehavior<SuperAntCtrl>
{
    public Vector3 spawnPos = new Vector3(-4, 0, 0);

    /// <summary>
    /// Maps ant type to index to proxy; an index is unique only within its type.
    /// </summary>
    private Dictionary<AntType, Dictionary<int, SuperAntProxy>> antDic = new Dictionary<AntType, Dictionary<int, SuperAntProxy>>();
    
    public void Init()
    {
        InitMsg();
    }

    private void OnDestroy()
    {
        ClearMsg();
    }

    private void InitMsg()
    {
        Send.RegisterMsg(SendType.SuperAntMsg, SuperAntMsg);
        Send.RegisterMsg(SendType.WorldChange, WorldChange);
    }

    private void ClearMsg()
    {
        Send.UnregisterMsg(SendType.SuperAntMsg, SuperAntMsg);
        Send.UnregisterMsg(SendType.WorldChange, WorldChange);
    }

    void SuperAntMsg(object[] objs)
    {
        // The payload is positional: slots 0 to 7 must hold exactly these types in this order, or
        // the unboxing casts throw.
        AntType type = (AntType)objs[0];
        if (!antDic.ContainsKey(type))
        {
            antDic.Add(type, new Dictionary<int, SuperAntProxy>());
        }

        int index = (int)objs[1];
        AntState state = (AntState)objs[2];
        float curTime = (float)objs[3];
        float maxTime = (float)objs[4];
        int pieceID = (int)objs[5];
        float speed = (float)objs[6];
        bool inUse = (bool)objs[7];
        if (!antDic[type].ContainsKey(index))
        {
            GameObject go = SingletonMonoBehavior<ObjPool>.Instance.GetGO("Ant", GetAntName(type), transform, true);
            SuperAntProxy proxy = new SuperAntProxy();
            proxy.index = index;
            proxy.antType = type;
            proxy.Init(go, state, pieceID);
            Vector3 targetPos = GetTargetPos(pieceID);
            // An ant first seen in Back is heading home, so its line runs from the piece to spawn;
            // in any other state it runs from spawn to the piece.
            Vector3 startPos = state == AntState.Back ? targetPos : spawnPos;
            Vector3 finalPos = state == AntState.Back ? spawnPos : targetPos;
            proxy.SetLine(startPos, finalPos);

            GameObject fx = SingletonMonoBehavior<ObjPool>.Instance.GetGO("Fx", "SpawnCloud", transform, true);
            fx.transform.position = spawnPos + new Vector3(0, .325f, 0);
            fx.SetActive(true);
            // The spawn cloud goes back to the pool after one second.
            SingletonMonoBehavior<TimeDelayCtrl>.Instance.AddDelay(1, () =>
            {
                SingletonMonoBehavior<ObjPool>.Instance.Recycle(fx);
            });

            go.SetActive(true);
            antDic[type].Add(index, proxy);
        }
        // These calls run for new and existing ants alike, so speed, in-use state and progress are
        // applied on every message.
        antDic[type][index].SetSpeed(speed);
        antDic[type][index].SetInUse(inUse);
        antDic[type][index].m_Update(state, curTime, maxTime, pieceID);
    }

    void WorldChange(object[] objs)
    {
        foreach (var dic in antDic)
        {
            foreach (var item in dic.Value)
            {
                item.Value.Recycle();
            }
        }
        antDic.Clear();
    }

    public string GetAntName(AntType type)
    {
        string name = "Ant";
        switch (type)
        {
            case AntType.Flash:
                name = "AntFlashVariant";
                break;
            case AntType.Gold:
                name = "AntGoldVariant";
                break;
            case AntType.Hulk:
                name = "AntHulkVariant";
                break;
            default:
                break;
        }
        return name;
    }
    
    public Vector3 GetTargetPos(int pieceID)
    {
        Transform piece = SingletonMonoBehavior<ItemsCtrl>.Instance.GetPiece(pieceID);
        if (piece != null)
        {
            Vector3 itemPos = SingletonMonoBehavior<ItemsCtrl>.Instance.GetPiecePos(piece);
            // Example: spawnPos (-4,0,0) and a piece at (0,2,0) give dir ≈ (-0.89,-0.45,0) and
            // itemPos ≈ (-0.89,1.55,0). Clearing y then gives (-0.89,0,0).
            Vector3 dir = (spawnPos - itemPos).normalized;
            itemPos = itemPos + dir;
            itemPos.y = 0;
            return itemPos;
        }
        else
        {
            // When no piece exists for the ID, the ant targets its own spawn point.
            return spawnPos;
        }
    }

    /// <summary>
    /// Removes only the map entry; the caller recycles the proxy itself.
    /// </summary>
    public void Recycle(AntType type, int index)
    {
        if (antDic.ContainsKey(type) && antDic[type].ContainsKey(index))
        {
            antDic[type].Remove(index);
        }
    }
}
