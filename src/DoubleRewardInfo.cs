public class DoubleRewardInfo
{
    public DoubleRewardType type;

    public void GetReward()
    {
    }
}
