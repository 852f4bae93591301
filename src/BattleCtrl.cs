/// <summary>
/// Drives per-frame battle upkeep and a repeating fly prompt. Every frame Update first ticks three
/// singleton managers. Then, while the fly is hidden, it adds up elapsed time and broadcasts
/// ShowFly once showFlyTime seconds have passed. A HideFly message clears the flag and the timer,
/// so the next ShowFly comes a full interval after the fly is hidden. InitCtrl initializes the
/// world, item and ant controllers in a fixed order before checking offline progress.
/// </summary>
public class BattleCtrl : SingletonMonoBehavior<BattleCtrl>
{
    private bool showFly;
    float flyTime;
    /// <summary>
    /// Seconds between the fly being hidden and shown again. With 60, ShowFly fires one minute
    /// after start and one minute after each HideFly.
    /// </summary>
    float showFlyTime = 60;

    public void Init()
    {
        InitMsg();
    }

    private void OnDestroy()
    {
        ClearMsg();
    }

    private void InitMsg()
    {
        Send.RegisterMsg(SendType.HideFly, HideFly);
    }

    private void ClearMsg()
    {
        Send.UnregisterMsg(SendType.HideFly, HideFly);
    }

    void HideFly(object[] objs)
    {
        showFly = false;
        flyTime = 0;
    }

    public void InitCtrl()
    {
        SingletonMonoBehavior<WorldCtrl>.Instance.Init();
        SingletonMonoBehavior<ItemsCtrl>.Instance.Init();
        SingletonMonoBehavior<AntCtrl>.Instance.Init();
        SingletonMonoBehavior<SquadAntCtrl>.Instance.Init();
        SingletonMonoBehavior<SuperAntCtrl>.Instance.Init();
        SingletonMonoBehavior<VipAntCtrl>.Instance.Init();
        // Runs last, after every controller above has had Init called.
        Singleton<OfflineMgr>.Instance.CheckOffline();
    }

    void Update()
    {
        MgrUpdate();
        if (!showFly)
        {
            flyTime += UnityEngine.Time.deltaTime;
            if (flyTime >= showFlyTime)
            {
                flyTime = 0;
                showFly = true;
                Send.SendMsg(SendType.ShowFly);
            }
        }
    }

    void MgrUpdate()
    {
        Singleton<AntMgr>.Instance.Update();
        Singleton<DoubleRewardMgr>.Instance.Update();
        Singleton<SuperAntMgr>.Instance.Update();
    }
}
