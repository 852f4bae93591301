/*
 * Runs the main game screen. It owns the cash, upgrade and items panels and passes each lifecycle
 * call (InitCtrl, OnPreOpen, OnOpen, InitMsg, ClearMsg) on to all three. Each tap released on
 * etCtrl broadcasts CtrlUp and AntAcc, shows a pooled click effect where the tap landed, and
 * counts the click with HBMgr. The ant count label shows the current world's Workers upgrade
 * level. It is refreshed on opening, on a world change, and when the Workers upgrade changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainWindow : BaseWindowWrapper<MainWindow>
{
    private EventTrigger etCtrl;
    private CashPanel cashPanel;
    private UpgradePanel upgradePanel;
    private ItemsPanel itemsPanel;
    private Button btnWorld;
    private Text txtAnt;

    /// <summary>
    /// Click effects made by GetEffect; an entry is reused whenever it is inactive.
    /// </summary>
    private List<Transform> effectPool = new List<Transform>();

    protected override void InitCtrl()
    {
        etCtrl = Util.GetChildControl<EventTrigger>(gameObject, "etCtrl");
        // Each panel component is added to its child if missing; the null-conditional calls skip a
        // panel that comes back null.
        cashPanel = Util.AddMissingComponent<CashPanel>(Util.GetChildControl<Transform>(gameObject, "Root/CashPanel"));
        cashPanel?.InitCtrl();
        upgradePanel = Util.AddMissingComponent<UpgradePanel>(Util.GetChildControl<Transform>(gameObject, "Root/UpgradePanel"));
        upgradePanel?.InitCtrl();
        itemsPanel = Util.AddMissingComponent<ItemsPanel>(Util.GetChildControl<Transform>(gameObject, "Root/ItemsPanel"));
        itemsPanel?.InitCtrl();

        btnWorld = Util.GetChildControl<Button>(gameObject, "Root/btnWorld");
        txtAnt = Util.GetChildControl<Text>(gameObject, "Root/AntPanel/BG/txtAnt");
    }

    protected override void OnPreOpen()
    {
        cashPanel?.OnPreOpen();
        upgradePanel?.OnPreOpen();
        itemsPanel?.OnPreOpen();
        RefreshAntCount();
    }


    protected override void OnOpen()
    {
        cashPanel?.OnOpen();
        upgradePanel?.OnOpen();
        itemsPanel?.OnOpen();
    }

    protected override void InitMsg()
    {
        cashPanel?.InitMsg();
        upgradePanel?.InitMsg();
        itemsPanel?.InitMsg();
        Util.AddListener(etCtrl, EventTriggerType.PointerUp, PointerUp);
        btnWorld.onClick.AddListener(OnWorldClick);
        Send.RegisterMsg(SendType.WorldChange, WorldChange);
        Send.RegisterMsg(SendType.UpgradeChange, UpgradeChange);
    }




    protected override void ClearMsg()
    {
        cashPanel?.ClearMsg();
        upgradePanel?.ClearMsg();
        itemsPanel?.ClearMsg();
        Util.RemoveListener(etCtrl, EventTriggerType.PointerUp, PointerUp);
        btnWorld.onClick.RemoveListener(OnWorldClick);
        Send.UnregisterMsg(SendType.WorldChange, WorldChange);
        Send.UnregisterMsg(SendType.UpgradeChange, UpgradeChange);
    }

    private void PointerUp(BaseEventData _data)
    {
        PointerEventData data = _data as PointerEventData;
        Send.SendMsg(SendType.CtrlUp, data);
        Send.SendMsg(SendType.AntAcc);

        // The effect comes back inactive, so setting it active here after moving it is a real
        // activation.
        Transform effect = GetEffect();
        Vector2 pos = GetUIPos(data.position);
        effect.localPosition = pos;
        effect.gameObject.SetActive(true);

        // pos is local to this window, so TransformPoint turns it into the world position that
        // HBMgr receives.
        SingletonMonoBehavior<HBMgr>.Instance.CountClick(transform.TransformPoint(pos), true);
    }

    private void WorldChange(object[] objs)
    {
        RefreshAntCount();
    }

    private void UpgradeChange(object[] objs)
    {
        // The listener expects the upgrade type at index 1 of the message arguments; only Workers
        // changes the ant count.
        if((UpgradeType)objs[1] == UpgradeType.Workers)
        {
            RefreshAntCount();
        }
    }

    private void OnWorldClick()
    {
        Singleton<WindowMgr>.Instance.OpenWindow<WorldWindow>();
    }

    private void RefreshAntCount()
    {
        UpgradeInfo info = Singleton<UpgradeMgr>.Instance.GetUpgradeInfo(Singleton<WorldMgr>.Instance.curWorldID);
        if(info != null)
        {
            // The shown ant count is the Workers upgrade level; if there is no upgrade info, the
            // label keeps its old text.
            txtAnt.text = info.GetLv(UpgradeType.Workers).ToString();
        }
    }

    private Transform GetEffect()
    {
        Transform temp = null;
        // Returns the first inactive pooled effect; a new one is taken from ObjPool under this
        // transform only when all are in use.
        for(int i=0; i<effectPool.Count; ++i)
        {
            if(effectPool[i].gameObject.activeSelf == false)
            {
                temp = effectPool[i];
                break;
            }
        }

        if (temp == null)
        {
            temp = SingletonMonoBehavior<ObjPool>.Instance.GetGO("FX", "Effect_click", transform, true, false).transform;
            effectPool.Add(temp);
        }

        temp.gameObject.SetActive(false);
        return temp;
    }

    private Vector2 GetUIPos(Vector2 clickPos)
    {
        Vector2 localPos = Vector2.zero;
        Rect rect = etCtrl.gameObject.GetComponent<RectTransform>().rect;
        Vector2 UIPanelResolution = new Vector2(rect.width, rect.height);
        // Scales screen pixels to the etCtrl rect and moves the origin to its centre. With a
        // 1080x1920 rect on a 540x960 screen, a tap at (270,480) maps to (540,960) minus
        // (540,960), which is (0,0), and a tap at (0,0) maps to (-540,-960).
        localPos = new Vector2(clickPos.x * (UIPanelResolution.x / Screen.width), clickPos.y * (UIPanelResolution.y / Screen.height))
        - new Vector2(UIPanelResolution.x / 2, UIPanelResolution.y / 2);
        return localPos;
    }
}
