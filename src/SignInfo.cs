/*
 * Gives each check-in day a state from SignMgr.SignDay: days up to it are signed, the next one is
 * signable only when dayInterval is positive, later ones are locked, and Refresh recomputes this.
 */
using UnityEngine;


// 签到信息
public class SignInfo
{
    public RefSign refSign;
    public SignState signState;

    public SignInfo(RefSign _refSign)
    {
        refSign = _refSign;
        Refresh();
    }

    public void Refresh()
    {
        if (refSign.Day <= Singleton<SignMgr>.Instance.SignDay)
        {
            signState = SignState.Signed;
        }
        else if (refSign.Day == Singleton<SignMgr>.Instance.SignDay + 1 && Singleton<SignMgr>.Instance.dayInterval > 0)
        {
            signState = SignState.CanSign;
        }
        else
        {
            signState = SignState.SignLock;
        }
    }
}
