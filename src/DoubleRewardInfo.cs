/*
 * One double reward. As an offer it shows its panel, whose fill drains over showTime, and hides it
 * when the time is up. Taken (GetReward), it runs for rewardTime: each frame it sends DoubleReward
 * with its progress, and the panel's fill shows the time left, until the progress reaches 1.
 */
using UnityEngine;

public class DoubleRewardInfo
{
    public DoubleRewardType type;
    public bool isShow;
    public bool isRunning;

    private float curTime;
    private float showTime = 15;
    private float rewardTime = 60;

    public DoubleRewardInfo(DoubleRewardType _type)
    {
        type = _type;
    }

    public bool IsActive()
    {
        return isShow || isRunning;
    }

    public void Show()
    {
        isShow = true;
        curTime = 0;
    }

    public void GetReward()
    {
        isShow = false;
        isRunning = true;
        curTime = 0;
    }

    // 战队蚂蚁都回家了，提前结束
    public void Stop()
    {
        if (isRunning)
        {
            isRunning = false;
            Send.SendMsg(SendType.ShowDoubleReward, type, false, 1f);
        }
    }

    public void m_Update()
    {
        curTime += Time.deltaTime;
        if (isShow)
        {
            float percent = Mathf.Min(1, curTime / showTime);
            isShow = percent < 1;
            Send.SendMsg(SendType.ShowDoubleReward, type, isShow, percent);
        }
        else if (isRunning)
        {
            float progress = Mathf.Min(1, curTime / rewardTime);
            isRunning = progress < 1;
            Send.SendMsg(SendType.DoubleReward, type, progress);
            Send.SendMsg(SendType.ShowDoubleReward, type, isRunning, progress);
        }
    }
}
