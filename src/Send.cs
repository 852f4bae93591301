/*
 * Static message bus: each SendType keeps one multicast delegate that RegisterMsg adds to,
 * UnregisterMsg takes from and SendMsg calls with the arguments.
 */
using System.Collections.Generic;

public delegate void BroadcastCallBack(params object[] objs);

// 消息广播
public static class Send
{
    private static Dictionary<SendType, BroadcastCallBack> msgDic = new Dictionary<SendType, BroadcastCallBack>();

    public static void RegisterMsg(SendType type, BroadcastCallBack callBack)
    {
        msgDic.TryGetValue(type, out BroadcastCallBack calls);
        // A missing entry reads null, and null plus a callback is that callback; registering one
        // callback twice makes it run twice per send.
        msgDic[type] = calls + callBack;
    }

    public static void UnregisterMsg(SendType type, BroadcastCallBack callBack)
    {
        if (msgDic.TryGetValue(type, out BroadcastCallBack calls))
        {
            msgDic[type] = calls - callBack;
        }
    }

    // 发送时取当前的回调表，回调中注销不影响本次发送
    public static void SendMsg(SendType type, params object[] objs)
    {
        if (msgDic.TryGetValue(type, out BroadcastCallBack calls))
        {
            calls?.Invoke(objs);
        }
    }
}
