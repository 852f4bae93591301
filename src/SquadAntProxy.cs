/*
 * Moves a squad ant through its cycle, acting only when ChangeState reports a different state.
 * Each new state first sets the animator flags. It then moves, re-targets or turns the ant using
 * spawn and target positions from SquadAntCtrl. Idle ants sit below ground at offsetY, Walk from
 * Idle picks up a new piece target, SeekItems turns from the last target toward the next one, and
 * Back turns toward the hole.
 */
using UnityEngine;

public class SquadAntProxy : AntProxy
{
    /// <summary>
    /// Vertical offset that puts the ant below ground while it is idle or just placed.
    /// </summary>
    private float offsetY = -5;

    public override void ChangeState(AntState preState, AntState _state, int _pieceID)
    {
        if (preState != _state)
        {
            state = _state;
            animAnt.SetBool("InHole", state == AntState.IntoHole);
            animAnt.SetBool("Eating", state == AntState.Loading);
            switch (state)
            {
                case AntState.Idle:
                    go.transform.position = new Vector3(startPos.x, offsetY, startPos.z);
                    break;
                case AntState.Walk:
                    // Only a Walk entered from Idle resets the piece and route; Walk from any
                    // other state keeps the current route and just faces along it.
                    if (preState == AntState.Idle)
                    {
                        go.transform.position = startPos;
                        pieceID = _pieceID;
                        startPos = SingletonMonoBehavior<SquadAntCtrl>.Instance.spawnPos;
                        finalPos = SingletonMonoBehavior<SquadAntCtrl>.Instance.GetTargetPos(pieceID);
                    }
                    go.transform.forward = finalPos - startPos;
                    break;
                case AntState.Loading:
                    SetLine(SingletonMonoBehavior<SquadAntCtrl>.Instance.spawnPos, finalPos);
                    break;
                case AntState.SeekItems:
                    GetPiece();
                    pieceID = _pieceID;
                    lastPos = finalPos;    
                    finalPos = SingletonMonoBehavior<SquadAntCtrl>.Instance.GetTargetPos(pieceID);
                    // Turn time is rotTime / moveSpeed / 2, so a faster ant turns faster, and here
                    // in half the time used when heading Back.
                    Rotate(finalPos - lastPos, rotTime / moveSpeed / 2);
                    break;
                case AntState.Back:
                    GetPiece();
                    SetHolePos();
                    Rotate(startPos - finalPos, rotTime / moveSpeed);
                    break;
                case AntState.OutHole:
                    // The carried piece is released before the ant sets out again toward the spawn
                    // point.
                    RecyclePiece();
                    pieceID = _pieceID;
                    finalPos = SingletonMonoBehavior<SquadAntCtrl>.Instance.spawnPos;
                    go.transform.forward = finalPos - startPos;
                    SetHolePos();
                    go.transform.position = startPos;
                    break;
            }
        }
    }

    public void SetPos(Vector3 pos)
    {
        startPos = pos;
        go.transform.position = startPos + new Vector3(0, offsetY, 0);
        animAnt.SetBool("IsSpawned", false);
        // After 0.1 seconds InHole is cleared and IsSpawned is set back to true, so the animator
        // sees IsSpawned false first and true afterwards.
        SingletonMonoBehavior<TimeDelayCtrl>.Instance.AddDelay(0.1f, () =>
        {
            animAnt.SetBool("InHole", false);
            animAnt.SetBool("IsSpawned", true);
        });
    }
}
