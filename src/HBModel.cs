/// <summary>
/// 红包配置
/// </summary>
[System.Serializable]
public class HBConfig
{
    public string configId;      // 云控唯一标识
    public int value;            // 领取红包的珠宝数
    public int videovalue;       // 看完视频双倍领取的珠宝数
    public int sourceId;         // 额外奖励来源id
    public int type;             // 额外奖励来源
    public int rid;              // 记录提交红包的rid，服务器需要
    public bool closeable;       // 红包是否可以关闭
    public float doublevalue;    // 双倍领取，领取次数超过上限后取用
}

/// <summary>
/// 领取到的珠宝
/// </summary>
[System.Serializable]
public class HBChange
{
    public int addAmount;   // 增加数量
    public int userAmount;  // 增加之后达到的数量
}

/// <summary>
/// 领取红包结果
/// </summary>
[System.Serializable]
public class HBGetResult
{
    public int code;
    public string configId;
    public string msg;
}

/// <summary>
/// 提现结果
/// </summary>
[System.Serializable]
public class HBWithDrawResult
{
    public int code;
    public string msg;
    public bool refresh;
}

/// <summary>
/// 提现配置返回结果
/// </summary>
[System.Serializable]
public class HBWithDrawConfig
{
    public int id;            // 提现配置 ID
    public float balance;     // 提现金额，单位：元
    public int fjBeans;       // 金币
    public int type;          // 提现类型，0：现金，1：邮费券，2：激励视频数量
    public int residue;       // 剩余次数
}


/// <summary>
/// 提现记录
/// </summary>
[System.Serializable]
public class HBWithDrawRecord
{
    public int code;
    public string msg;
    public string data;
}
