/*
 * Window of shortcut buttons that change game state directly: adding a huge amount of gold,
 * completing the current world's items, or unlocking the next world. Each button is wired in
 * InitMsg and unwired in ClearMsg. The two item actions and the close button close the window.
 * Adding cash leaves it open, so it can be pressed repeatedly.
 */
using UnityEngine;
using UnityEngine.UI;
public class CheatWindow : BaseWindowWrapper<CheatWindow>
{
    private Button btnClose;
    private Button btnAddCash;
    private Button btnCompleteItem;
    private Button btnUnlockNextWorld;
    protected override void InitCtrl()
    {
        btnClose = Util.GetChildControl<Button>(gameObject, "BG/btnClose");
        btnAddCash = Util.GetChildControl<Button>(gameObject, "BG/btnAddCash");
        btnCompleteItem = Util.GetChildControl<Button>(gameObject, "BG/btnCompleteItem");
        btnUnlockNextWorld = Util.GetChildControl<Button>(gameObject, "BG/btnUnlockNextWorld");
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
        btnAddCash.onClick.AddListener(AddCash);
        btnCompleteItem.onClick.AddListener(CompleteItem);
        btnUnlockNextWorld.onClick.AddListener(UnlockNextWorld);
    }

    protected override void ClearMsg()
    {
        btnClose.onClick.RemoveListener(OnCloseClick);
        btnAddCash.onClick.RemoveListener(AddCash);
        btnCompleteItem.onClick.RemoveListener(CompleteItem);
        btnUnlockNextWorld.onClick.RemoveListener(UnlockNextWorld);
    }

    private void OnCloseClick()
    {
        Singleton<WindowMgr>.Instance.CloseWindow<CheatWindow>();
    }
    public void AddCash()
    {
        // Adds 10^100 straight to Gold rather than through AddGold.
        Singleton<CurrencyMgr>.Instance.Gold += System.Math.Pow(10, 100);
    }
    public void CompleteItem()
    {
        // Acts on the current world's items info; the two item actions differ only in which info
        // method they call.
        Singleton<ItemsMgr>.Instance.GetInfo(Singleton<WorldMgr>.Instance.curWorldID).CheatComplete();
        Singleton<WindowMgr>.Instance.CloseWindow<CheatWindow>();
    }    
    public void UnlockNextWorld()
    {
        Singleton<ItemsMgr>.Instance.GetInfo(Singleton<WorldMgr>.Instance.curWorldID).CheatUnlockWorld();
        Singleton<WindowMgr>.Instance.CloseWindow<CheatWindow>();
    }
}
