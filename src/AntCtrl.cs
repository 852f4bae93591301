/*
 * Shows the working ants: one AntProxy from the pool per ant index, moved by each AntMsg that
 * AntInfo sends. The ants leave and enter the hole at spawnPos and stop one unit short of their
 * piece. AntDoubleSpeed shows or hides the trails, and UpgradeChange plays the upgrade's effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class AntCtrl : SingletonMonoBehavior<AntCtrl>
{
    /// <summary>
    /// The hole: a new ant's line starts or ends here, and it is also the target when the piece is
    /// missing.
    /// </summary>
    public Vector3 spawnPos = Vector3.zero;
    // 碎片被搬起时缩小的曲线
    public AnimationCurve curve = AnimationCurve.EaseInOut(0, 0, 1, 1);

    /// <summary>
    /// Holds one proxy per ant index, made on the first AntMsg for that index.
    /// </summary>
    Dictionary<int, AntProxy> antsDic = new Dictionary<int, AntProxy>();

    /// <summary>
    /// Registers the three message handlers, and OnDestroy unregisters them.
    /// </summary>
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
        Send.RegisterMsg(SendType.AntMsg, AntMsg);
        Send.RegisterMsg(SendType.AntDoubleSpeed, AntDoubleSpeed);
        Send.RegisterMsg(SendType.UpgradeChange, UpgradeChange);
    }

    private void ClearMsg()
    {
        Send.UnregisterMsg(SendType.AntMsg, AntMsg);
        Send.UnregisterMsg(SendType.AntDoubleSpeed, AntDoubleSpeed);
        Send.UnregisterMsg(SendType.UpgradeChange, UpgradeChange);
    }

    private void AntMsg(object[] objs)
    {
        // The payload order must match the sender: index, state, curTime, maxTime, pieceID,
        // newAdd, moveSpeed. A boxed value of another type makes the cast throw.
        int index = (int)objs[0];
        AntState state = (AntState)objs[1];
        float curTime = (float)objs[2];
        float maxTime = (float)objs[3];
        int pieceID = (int)objs[4];
        bool newAdd = (bool)objs[5];
        float moveSpeed = (float)objs[6];

        if (!antsDic.ContainsKey(index))
        {
            AntProxy proxy = new AntProxy();
            proxy.Init(ObjPool.Instance.GetGO("Ant", "AntContainer", transform), state, pieceID, newAdd);
            Vector3 targetPos = GetTargetPos(pieceID);
            // An ant first seen going back gets a line from its piece to the hole, and any other
            // state gets the reverse.
            proxy.SetLine(state == AntState.Back ? targetPos : spawnPos, state == AntState.Back ? spawnPos : targetPos);
            antsDic.Add(index, proxy);
        }

        // Speed and progress are applied on every message, including the one that created the
        // proxy.
        antsDic[index].SetSpeed(moveSpeed);
        antsDic[index].m_Update(state, curTime, maxTime, pieceID);
    }

    private void AntDoubleSpeed(object[] objs)
    {
        bool doubleSpeed = (bool)objs[0];
        bool clickAcc = (bool)objs[1];
        foreach (AntProxy proxy in antsDic.Values)
        {
            proxy.ShowTrail(doubleSpeed, clickAcc);
        }
    }

    private void UpgradeChange(object[] objs)
    {
        int worldID = (int)objs[0];
        UpgradeType type = (UpgradeType)objs[1];
        // Only upgrades to the world now shown play effects on the ants.
        if (worldID == Singleton<WorldMgr>.Instance.curWorldID)
        {
            foreach (AntProxy proxy in antsDic.Values)
            {
                proxy.PlayFx(type);
            }
        }
    }

    /// <summary> 蚂蚁出洞的位置 </summary>
    public Vector3 GetSpawnPos(AntState state)
    {
        return spawnPos;
    }

    /// <summary> 蚂蚁拾取糖果的终点：停在碎片前一格 </summary>
    public Vector3 GetTargetPos(int pieceID)
    {
        Transform piece = ItemsCtrl.Instance.GetPiece(pieceID);
        if (piece != null)
        {
            Vector3 pos = ItemsCtrl.Instance.GetPiecePos(piece);
            // Steps one unit from the piece toward the hole: a piece at (5,0,0) with the hole at
            // the origin gives (4,0,0). Setting y to 0 keeps the target on the ground.
            pos += (spawnPos - pos).normalized;
            pos.y = 0;
            return pos;
        }
        return spawnPos;
    }
}
