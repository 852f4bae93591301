/*
 * Special ant whose behaviour depends on its AntType: Hulk claims three times the group's
 * Strength, and Flash walks five times faster. It starts moving only through Spawn. Spawn marks it
 * in use, claims a piece and allows messages. Messages stop after it has gone Idle while not in
 * use. Reset clears inUse, and from then on a return to the hole does not claim a new piece, so
 * the ant stays Idle.
 */
using UnityEngine;

public class SuperAntInfo : AntInfo
{
    public bool inUse = false;
    bool canSendMsg = false;

    /// <summary>
    /// Only links the group. The newAdd start and idle stagger of the base class are skipped.
    /// </summary>
    public override void SetGroup(AntGroup _group)
    {
        group = _group;
    }

    public override void Reset()
    {
        base.Reset();
        inUse = false;
    }

    public override void m_Update()
    {
        switch (m_state)
        {
            case AntState.Idle:
                if (GetPieceCount() > 0)
                {
                    curTime += Time.deltaTime;
                    if (curTime >= group.GetMaxTime(m_state, newAdd))
                    {
                        curTime = 0;
                        NextState();
                        return;
                    }
                }
                break;
            default:
                curTime += Time.deltaTime * GetSpeed();
                if (curTime >= group.GetMaxTime(m_state, newAdd))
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
        if(canSendMsg)
        {
            // Once the ant is idle and not in use, this sends one final message, then stops
            // sending.
            if (!inUse && m_state == AntState.Idle)
            {
                canSendMsg = false;
            }

            int pieceID = curPieceIndex < itemsPieceList.Count && GetPieceCount() > 0 ? itemsPieceList[curPieceIndex] : -1;
            Send.SendMsg(SendType.SuperAntMsg, antType, index, m_state, curTime, group.GetMaxTime(m_state, newAdd), pieceID, group.antData.MoveSpeed, inUse);
        }
    }

    public override void AddCash()
    {
        // GetMul gives 1 for every type, so pay currently matches a worker ant.
        double count = group.perIncome * (group.doubleCash ? 2 : 1) * GetMul();
        Singleton<CurrencyMgr>.Instance.AddGold(count, false);
        Send.SendMsg(SendType.AddCash, count);
        Singleton<SettingsMgr>.Instance.Vibrate(VibrateType.Little);
    }

    public void Spawn()
    {
        canSendMsg = true;
        inUse = true;
        curTime = 0;
        SeekItems();
        // Same start as a newly added worker: Walk if a piece was claimed, otherwise Back.
        m_state = GetPieceCount() > 0 ? AntState.Walk : AntState.Back;
    }

    public override void SeekItems()
    {
        // In NextState's IntoHole step, SeekItems runs before the state changes to Idle. When not
        // in use, this check stops the next trip from being claimed.
        if(m_state == AntState.IntoHole && !inUse)
        {
            return;
        }

        int strength = group.antData.Strength;

        switch (antType)
        {
            case AntType.Turbo:
                break;
            case AntType.Hulk:
                // Strength 2 lets a Hulk hold up to 6 pieces, one more claim per Loading step.
                strength *= 3;
                break;
            case AntType.Rocket:
                break;
            case AntType.Flash:
                break;
        }

        if (itemsPieceList.Count < strength)
        {
            int pieceID = group.GetItemsPieceID();
            if (pieceID >= 0)
            {
                itemsPieceList.Add(pieceID);
            }
        }
    }


    public override float GetSpeed()
    {
        float speed = 1;
        AntState state = m_state;
        switch (state)
        {
            case AntState.Walk:
            case AntState.Back:
                // Only doubleSpeed counts here, not the tap boost. Example: MoveSpeed 1.2 with
                // doubleSpeed and Flash gives 1.2 * 1.5 * 5 = 9.
                speed = group.antData.MoveSpeed * (group.doubleSpeed?1.5f:1);
                switch (antType)
                {
                    case AntType.Flash:
                        speed *= 5;
                        break;
                }
                break;
        }

        return speed;
    }

    public float GetMul()
    {
        float rate = 1;

        switch (antType)
        {
            case AntType.Turbo:
                break;
            case AntType.Hulk:
                break;
            case AntType.Rocket:
                break;
            case AntType.Flash:
                break;
        }

        return rate;
    }
}
