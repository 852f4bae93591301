/*
 * Keeps one SquadAntProxy per broadcast id. The proxy is created from the pool on the first
 * message for that id, and every message is then passed to its m_Update. Init must be called to
 * register the handler, and OnDestroy unregisters it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SquadAntCtrl : SingletonMonoBehavior<SquadAntCtrl>
{
    public Vector3 spawnPos = new Vector3(12, 0, 1);

    Dictionary<int, SquadAntProxy> antsDic = new Dictionary<int, SquadAntProxy>();

    public void Init()
    {
        InitMsg();
    }

    private void OnDestroy()
    {
        ClearMsg();
    }

    /// <summary> 注册消息  </summary>
    private void InitMsg()
    {
        Send.RegisterMsg(SendType.SquadAntMsg, SquadAntMsg);
    }

    /// <summary> 移除消息  </summary>
    private void ClearMsg()
    {
        Send.UnregisterMsg(SendType.SquadAntMsg, SquadAntMsg);
    }

    /// <summary> 战队蚂蚁消息更新  </summary>
    private void SquadAntMsg(params object[] objs)
    {
        // The payload order is id, state, curTime, maxTime, pieceID; the unboxing casts throw if a
        // value is boxed as a different type, such as an int where a float is expected.
        int id = (int)objs[0];
        AntState state = (AntState)objs[1];
        float curTime = (float)objs[2];
        float maxTime = (float)objs[3];
        int pieceID = (int)objs[4];

        if (!antsDic.ContainsKey(id))
        {
            GameObject go = ObjPool.Instance.GetGO("Ant", "SquadAntContainer", transform);
            SquadAntProxy squadAnt = new SquadAntProxy();

            // A new ant starts Idle at spawnPos, so the first update with any other state triggers
            // a transition.
            squadAnt.Init(go, AntState.Idle, pieceID);
            squadAnt.SetPos(spawnPos);
            squadAnt.SetLine(spawnPos, GetTargetPos(pieceID));
            antsDic.Add(id, squadAnt);
        }

        antsDic[id].m_Update(state, curTime, maxTime, pieceID);
    }

    /// <summary> 设置蚂蚁拾取糖果终点 </summary>
    public Vector3 GetTargetPos(int pieceID)
    {
        Transform piece = ItemsCtrl.Instance.GetPiece(pieceID);  // 获取碎片

        if (piece != null)
        {
            Vector3 pos = ItemsCtrl.Instance.GetPiecePos(piece);
            // Stops one unit short of the piece, on the spawn side, at ground level; for example,
            // a piece at (2,0,1) with spawn (12,0,1) gives (3,0,1).
            Vector3 dir = (spawnPos - pos).normalized;
            pos += dir;
            pos.y = 0;
            return pos;
        }
        else
        {
            return spawnPos;
        }
    }
}
