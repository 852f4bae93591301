using System.Collections.Generic;

public class DoubleRewardMgr : Singleton<DoubleRewardMgr>
{
    Dictionary<DoubleRewardType, DoubleRewardInfo> infoDic = new Dictionary<DoubleRewardType, DoubleRewardInfo>();

    public void Init()
    {
    }

    public void Update()
    {
    }

    public DoubleRewardInfo GetInfo(DoubleRewardType type)
    {
        infoDic.TryGetValue(type, out DoubleRewardInfo info);
        return info;
    }
}
