/*
 * Drives a super ant's visuals from the state changes SuperAntCtrl reports, like the squad ant,
 * but using its own controller's positions. It can also retire. While inUse is true the ant cycles
 * through walking, loading, seeking and returning. Once SetInUse(false) has been applied, reaching
 * Idle removes the ant from the controller's map and recycles it.
 */
using UnityEngine;

public class SuperAntProxy : AntProxy
{
    public int index;
    public AntType antType;
    /// <summary>
    /// Starts true; SuperAntCtrl sets it from each message before calling m_Update.
    /// </summary>
    private bool inUse = true;

    public override void Init(GameObject _go, AntState _state, int _pieceID, bool _newAdd = false)
    {
        base.Init(_go, _state, _pieceID, _newAdd);
        // New super ants start unspawned; the first ChangeState that passes its check sets
        // IsSpawned to true.
        animAnt.SetBool("IsSpawned", false);
    }

    public override void ChangeState(AntState preState, AntState _state, int _pieceID)
    {
        // 时间到时已在洞里空闲的蚂蚁，状态不变也要回收
        if (preState != _state || (!inUse && _state == AntState.Idle && _pieceID < 0))
        {
            state = _state;
            // Here Idle also counts as in the hole, as well as IntoHole.
            animAnt?.SetBool("InHole",state == AntState.Idle || state == AntState.IntoHole);
            animAnt?.SetBool("IsSpawned", true);
            animAnt?.SetBool("Eating", state == AntState.Loading);
            switch (state)
            {
                case AntState.Idle:
                    // The carried piece is recycled before the ant itself may be.
                    RecyclePiece();
                    if (!inUse)
                    {
                        // The map entry goes first, so a later message with this type and index
                        // would build a fresh ant.
                        SingletonMonoBehavior<SuperAntCtrl>.Instance.Recycle(antType, index);
                        Recycle();
                    }
                    break;
                case AntState.Walk:
                    go.transform.forward = finalPos - startPos;
                    break;
                case AntState.Loading:
                    SetLine(SingletonMonoBehavior<SuperAntCtrl>.Instance.spawnPos, finalPos);
                    break;
                case AntState.SeekItems:
                    GetPiece();
                    pieceID = _pieceID;
                    lastPos = finalPos;
                    finalPos = SingletonMonoBehavior<SuperAntCtrl>.Instance.GetTargetPos(pieceID);
                    Rotate(finalPos - lastPos, rotTime / moveSpeed / 2);
                    break;
                case AntState.Back:
                    GetPiece();
                    SetHolePos();
                    Rotate(startPos - finalPos, rotTime / moveSpeed);
                    break;
                case AntState.OutHole:
                    pieceID = _pieceID;
                    // OutHole keeps the current piece and targets it, without recycling it first.
                    finalPos = SingletonMonoBehavior<SuperAntCtrl>.Instance.GetTargetPos(pieceID);
                    go.transform.forward = finalPos - startPos;
                    SetHolePos();
                    go.transform.position = startPos;
                    break;
            }
        }
    }

    public void SetInUse(bool _inUse)
    {
        inUse = _inUse;
    }
}
