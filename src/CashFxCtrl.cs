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

    }

    private void ClearMsg()
    {

    }

    public void ShowCashUp(Vector3 pos, float scale = 1, float height = 1, float time = 1)
    {
        GameObject go = SingletonMonoBehavior<ObjPool>.Instance.GetGO("Fx", "FxCashUp", this.transform, true);
        CashFxProxy proxy = Util.AddMissingComponent<CashFxProxy>(go);
        proxy.Init();
        proxy.ShowFlyUp(pos, scale, height, time);
    }
}
