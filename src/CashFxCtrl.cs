/*
 * Plays a floating cash effect. Each AddCash message spawns one at the ant spawn position, and
 * ShowCashUp can also be called directly for any position.
 */
using UnityEngine;

public class CashFxCtrl : SingletonMonoBehavior<CashFxCtrl>
{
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
        Send.RegisterMsg(SendType.AddCash, AddCash);
    }

    private void ClearMsg()
    {
        Send.UnregisterMsg(SendType.AddCash, AddCash);
    }

    // 送到洞口时钱飘起来
    private void AddCash(object[] objs)
    {
        ShowCashUp(SingletonMonoBehavior<AntCtrl>.Instance.spawnPos);
    }

    /// <summary>
    /// Takes a pooled FxCashUp object under this transform and adds a CashFxProxy if it has none.
    /// It calls Init on the proxy before every use, then starts the rise with the given scale,
    /// height and duration.
    /// </summary>
    public void ShowCashUp(Vector3 pos, float scale = 1, float height = 1, float time = 1)
    {
        GameObject go = SingletonMonoBehavior<ObjPool>.Instance.GetGO("Fx", "FxCashUp", this.transform, true);
        CashFxProxy proxy = Util.AddMissingComponent<CashFxProxy>(go);
        proxy.Init();
        proxy.ShowFlyUp(pos, scale, height, time);
    }
}
