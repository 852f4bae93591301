/*
 * Squad ant that stays in Idle until StartSeek gives it a piece and puts it in Walk. It then makes
 * one trip: Loading, optional repeats, Back, IntoHole with payment, and back out. Its messages go
 * out as SquadAntMsg with no newAdd timing.
 */
using UnityEngine;

public class SquadAntInfo : AntInfo
{
    public override void m_Update()
    {
        switch (m_state)
        {
            case AntState.Idle:
                // Idle never advances on its own; only StartSeek moves the ant out of it.
                break;
            default:
                curTime += Time.deltaTime * GetSpeed();
                if (curTime >= group.GetMaxTime(m_state, false))
                {
                    curTime = 0;
                    NextState();
                    return;
                }
                break;
        }

        SendMsg();
    }

    public override void SendMsg()
    {
        int pieceID = curPieceIndex < itemsPieceList.Count && GetPieceCount() > 0 ? itemsPieceList[curPieceIndex] : -1;
        Send.SendMsg(SendType.SquadAntMsg, index, m_state, curTime, group.GetMaxTime(m_state, false), pieceID, newAdd, group.antData.MoveSpeed);
    }

    public override void NextState()
    {
        switch (m_state)
        {
            case AntState.Idle:
                m_state = AntState.OutHole;
                break;

            case AntState.Walk:
                // A walk that ends without a piece sends the ant straight back to Idle with its
                // stagger, skipping the return trip.
                if(GetPieceCount() > 0)
                {
                    m_state = AntState.Loading;
                    return;
                }

                curTime = -index * offsetTime;
                m_state = AntState.Idle;
                break;

            case AntState.Loading:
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
                // AddItems empties the list and nothing claims a new piece here. The next Walk
                // therefore ends empty, the ant goes Idle, and CheckAllSquadAntIdle can end the
                // run.
                AddItems();
                m_state = AntState.OutHole;
                break;


            case AntState.OutHole:
                m_state = AntState.Walk;
                break;
        }
    }

    public void StartSeek()
    {
        // Drops any earlier claims so each run starts with exactly one claim attempt.
        itemsPieceList.Clear();
        SeekItems();
        if (GetPieceCount() > 0)
        {
            // If no piece was found, the ant stays Idle, which counts as already finished for the
            // squad check.
            m_state = AntState.Walk;
        }
    }
}
