using UnityEngine;
using UnityEngine.UI;
public class CheatWindow : BaseWindowWrapper<CheatWindow>
{
    private Button btnClose;
    protected override void InitCtrl()
    {
        btnClose = Util.GetChildControl<Button>(gameObject, "BG/btnClose");
    }
    protected override void OnPreOpen()
    {
    }
    protected override void OnOpen()
    {
    }

    protected override void InitMsg()
    {
        btnClose.onClick.AddListener(OnCloseClick);
    }

    protected override void ClearMsg()
    {
        btnClose.onClick.RemoveListener(OnCloseClick);
    }

    private void OnCloseClick()
    {
        Singleton<WindowMgr>.Instance.CloseWindow<CheatWindow>();
    }
    public void AddCash()
    {
        Singleton<CurrencyMgr>.Instance.Gold += System.Math.Pow(10, 100);
    }
    public void CompleteItem()
    {
        Singleton<ItemsMgr>.Instance.GetInfo(Singleton<WorldMgr>.Instance.curWorldID).CheatComplete();
        Singleton<WindowMgr>.Instance.CloseWindow<CheatWindow>();
    }    
    public void UnlockNextWorld()
    {
        Singleton<ItemsMgr>.Instance.GetInfo(Singleton<WorldMgr>.Instance.curWorldID).CheatUnlockWorld();
        Singleton<WindowMgr>.Instance.CloseWindow<CheatWindow>();
    }
}
