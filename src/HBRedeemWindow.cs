/*
 * Drives a withdrawal window that lists redeemable amounts in two tabs, one for configs whose type
 * is not 2 and one for type 2, and sends the chosen config id to HBSDKMgr. OnPreOpen splits
 * HBSDKMgr.withDrawList into the two tabs, pools one HBRedeemBtn per entry, then auto-selects a
 * button. Message handlers for withdraw results, bean changes, WeChat binding and bean gains
 * refresh the relevant parts. In the first tab, an entry is blocked while the entry just before it
 * still has uses left. A two-step tutorial finger is shown until HBMgr.HBRedeem is set, either by
 * a redeem click or after a five-second timer in Update.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Window singleton reached through BaseWindowWrapper; HBRedeemBtn and HBRedeemTypeBtn call back
/// into its Instance for selection and ordering checks.
/// </summary>
public class HBRedeemWindow : BaseWindowWrapper<HBRedeemWindow>
{
    private Button btnClose;
    private Button btnRedeem;
    private Text txtHB;
    private Text txtMoney;
    private Button btnRecord;
    private Button btnBind;
    private Image imgWXLock;
    private Image imgBind;

    private Transform infoPanel;
    private Text txtInfoDesc;
    private Button btnSign;

    private Transform QuickPanel;
    private Transform MoneyPanel;

    private GameObject quickBtnGo;
    private GameObject moneyBtnGo;

    private List<HBRedeemBtn> quickBtnList = new List<HBRedeemBtn>();
    private List<HBRedeemBtn> moneyBtnList = new List<HBRedeemBtn>();
    /// <summary>
    /// Currently selected amount button, or null when nothing in the active tab can be chosen;
    /// OnRedeemClick and the redeem button's colour both depend on it.
    /// </summary>
    private HBRedeemBtn curSelectBtn;
    private Transform Finger;

    /// <summary>
    /// Seconds the tutorial has been pending; reset on each open and compared with maxHideTime in
    /// Update.
    /// </summary>
    private float curHideTime = 0;
    private float maxHideTime = 5;

    private List<HBWithDrawConfig> configList = new List<HBWithDrawConfig>();

    private Image imgGet;
    private Text txtGet;
    /// <summary>
    /// Resting local position of the gain popup, captured once so each animation restarts from the
    /// same spot.
    /// </summary>
    private Vector3 posGet;
    /// <summary>
    /// Handle to the current gain animation; after the move finishes it is replaced by the image
    /// fade tween so a new gain can still kill it.
    /// </summary>
    private Tweener tweener;
    private Tweener tweener2;

    #region new
    private List<HBRedeemTypeBtn> redeemTypeBtnList = new List<HBRedeemTypeBtn>();
    private HBRedeemType curRedeemType = HBRedeemType.Newer;

    private Text txtFBCount;

    private Transform redeemFB;
    private Text txtRedeemFB;

    /// <summary>
    /// Configs whose type is not 2, backing quickBtnList in the same order; rebuilt from
    /// withDrawList on open and on every withdraw result.
    /// </summary>
    List<HBWithDrawConfig> quickInfos = new List<HBWithDrawConfig>();
    /// <summary>
    /// Configs of type 2, backing moneyBtnList.
    /// </summary>
    List<HBWithDrawConfig> moneyInfos = new List<HBWithDrawConfig>();
    /// <summary>
    /// Non-null while a delayed refresh is waiting, so repeated redeem clicks start at most one at
    /// a time.
    /// </summary>
    Coroutine coDelayRefresh = null;

    private Transform firstRedeemFinger;
    #endregion

    #region InitCtrl
    /// <summary>
    /// Looks up every child control by path once and hides the two button templates, both fingers,
    /// the gain popup and the bean-cost label until they are needed.
    /// </summary>
    protected override void InitCtrl()
    {
        btnClose = Util.GetChildControl<Button>(gameObject, "imgBG/btnClose");
        btnRedeem = Util.GetChildControl<Button>(gameObject, "imgBG/btnRedeem");
        txtHB = Util.GetChildControl<Text>(gameObject, "imgBG/Scroll/layout/Cur/txtHB");
        txtMoney = Util.GetChildControl<Text>(gameObject, "imgBG/Scroll/layout/Cur/txtMoney");
        btnRecord = Util.GetChildControl<Button>(gameObject, "imgBG/Scroll/layout/Cur/btnRecord");
        btnBind = Util.GetChildControl<Button>(gameObject, "imgBG/Scroll/layout/Bind/btnBind");
        imgWXLock = Util.GetChildControl<Image>(gameObject, "imgBG/Scroll/layout/Bind/btnBind/btnBindUnActive");
        imgBind = Util.GetChildControl<Image>(gameObject, "imgBG/Scroll/layout/Bind/btnBind/imgBind");

        infoPanel = Util.GetChildControl<Transform>(gameObject, "imgBG/Info");
        txtInfoDesc = Util.GetChildControl<Text>(gameObject, "imgBG/Info/Text");
        btnSign = Util.GetChildControl<Button>(gameObject, "imgBG/Info/btnSign");

        QuickPanel = Util.GetChildControl<Transform>(gameObject, "imgBG/Scroll/layout/Redeem/Quick");
        MoneyPanel = Util.GetChildControl<Transform>(gameObject, "imgBG/Scroll/layout/Redeem/Money");
        // Hidden template that RefreshList clones into the same parent for each first-tab entry.
        quickBtnGo = Util.GetChildControl<Transform>(gameObject, "imgBG/Scroll/layout/Redeem/Quick/buttons/go").gameObject;
        quickBtnGo.SetActive(false);
        moneyBtnGo = Util.GetChildControl<Transform>(gameObject, "imgBG/Scroll/layout/Redeem/Money/buttons/go").gameObject;
        moneyBtnGo.SetActive(false);

        Finger = Util.GetChildControl<Transform>(gameObject, "imgBG/btnRedeem/Finger");
        Finger.gameObject.SetActive(false);

        imgGet = Util.GetChildControl<Image>(gameObject, "imgBG/Scroll/layout/Cur/imgGet");
        txtGet = Util.GetChildControl<Text>(gameObject, "imgBG/Scroll/layout/Cur/imgGet/txtGet");
        posGet = imgGet.transform.localPosition;
        imgGet.gameObject.SetActive(false);

        redeemTypeBtnList.Add(new HBRedeemTypeBtn(Util.GetChildControl<Transform>(gameObject, "imgBG/Scroll/layout/TypeBtn/layout/btnNewer").gameObject, HBRedeemType.Newer));
        redeemTypeBtnList.Add(new HBRedeemTypeBtn(Util.GetChildControl<Transform>(gameObject, "imgBG/Scroll/layout/TypeBtn/layout/btnNotLimit").gameObject, HBRedeemType.NotLimit));

        txtFBCount = Util.GetChildControl<Text>(gameObject, "imgBG/FB/txtCount");

        redeemFB = Util.GetChildControl<Transform>(gameObject, "imgBG/btnRedeem/layout/FB");
        redeemFB.gameObject.SetActive(false);
        txtRedeemFB = Util.GetChildControl<Text>(gameObject, "imgBG/btnRedeem/layout/FB/txtCount");

        firstRedeemFinger = Util.GetChildControl<Transform>(gameObject, "imgBG/Scroll/layout/Redeem/Finger");
        firstRedeemFinger.gameObject.SetActive(false);
    }
    #endregion

    #region view
    /// <summary>
    /// Order matters: the lists must be filled and pooled by RefreshList before RefreshBtnSelect
    /// walks the button lists, and SelectRedeemType runs that selection again for the stored tab
    /// and toggles the panels before ShowTutorial reads curSelectBtn.
    /// </summary>
    protected override void OnPreOpen()
    {
        Singleton<HBSDKMgr>.Instance.GetWithDrawConfigList(false);

        curHideTime = 0;
        RefreshHBBean();

        configList = Singleton<HBSDKMgr>.Instance.withDrawList;
        quickInfos.Clear();
        moneyInfos.Clear();
        for (int i = 0; i < configList.Count; i++)
        {
            // Any type other than 2 goes to the first tab, so an unknown type is treated like type
            // 1 there.
            if (configList[i].type != 2)
            {
                quickInfos.Add(configList[i]);
            }
            else
            {
                moneyInfos.Add(configList[i]);
            }
        }
        RefreshList();
        RefreshBtnSelect();
        Singleton<HBSDKMgr>.Instance.SendEvent("cashPopOpen", "{'source':'14'}");
        RefreshBind();
        SelectRedeemType(curRedeemType);
        ShowTutorial();
    }
    protected override void OnOpen()
    {
    }

    #endregion

    #region message
    /// <summary>
    /// Paired one-to-one with ClearMsg; any listener added here must be removed there with the same
    /// delegate.
    /// </summary>
    protected override void InitMsg()
    {
        btnClose.onClick.AddListener(OnCloseClick);
        btnRedeem.onClick.AddListener(OnRedeemClick);
        btnRecord.onClick.AddListener(OnRecordClick);
        btnBind.onClick.AddListener(OnBindClick);
        Send.RegisterMsg(SendType.HBWithDraw, HBWithDraw);
        Send.RegisterMsg(SendType.HBBeansChange, HBBeansChange);
        Send.RegisterMsg(SendType.WXBindMsg, WXBindMsg);
        Send.RegisterMsg(SendType.GetHB, GetHB);
    }
    protected override void ClearMsg()
    {
        btnClose.onClick.RemoveListener(OnCloseClick);
        btnRedeem.onClick.RemoveListener(OnRedeemClick);
        btnRecord.onClick.RemoveListener(OnRecordClick);
        btnBind.onClick.RemoveListener(OnBindClick);
        Send.UnregisterMsg(SendType.HBWithDraw, HBWithDraw);
        Send.UnregisterMsg(SendType.HBBeansChange, HBBeansChange);
        Send.UnregisterMsg(SendType.WXBindMsg, WXBindMsg);
        Send.UnregisterMsg(SendType.GetHB, GetHB);
    }

    /// <summary>
    /// Shows a "+num" popup: any running tweens are stopped, position and alpha are reset, then it
    /// rises 100 units in 0.5 s and both image and text fade out over 1 s.
    /// </summary>
    private void GetHB(object[] objs)
    {
        int num = (int)objs[0];
        txtGet.text = "+" + num;
        if (tweener != null)
        {
            tweener.Kill();
        }
        if (tweener2 != null)
        {
            tweener2.Kill();
        }
        imgGet.transform.localPosition = posGet;
        ResetColor();
        imgGet.gameObject.SetActive(true);
        tweener = imgGet.transform.DOLocalMoveY(posGet.y + 100, 0.5f).OnComplete(() =>
        {
            tweener = imgGet.DOFade(0, 1f);
            tweener2 = txtGet.DOFade(0, 1f);
        });
    }

    /// <summary>
    /// Restores full alpha on both image and text, since the previous fade may have left them
    /// transparent.
    /// </summary>
    private void ResetColor()
    {
        Color colorImage = imgGet.color;
        colorImage.a = 1;

        Color colorText = txtGet.color;
        colorText.a = 1;

        imgGet.color = colorImage;
        txtGet.color = colorText;
    }

    /// <summary>
    /// Handles a withdraw result by rebuilding both lists from the SDK's config list, showing the
    /// result message and logging success when code is 0 or failure otherwise.
    /// </summary>
    private void HBWithDraw(object[] objs)
    {
        HBWithDrawResult result = (HBWithDrawResult)objs[0];

        configList = Singleton<HBSDKMgr>.Instance.withDrawList;
        quickInfos.Clear();
        moneyInfos.Clear();
        for (int i = 0; i < configList.Count; i++)
        {
            if (configList[i].type != 2)
            {
                quickInfos.Add(configList[i]);
            }
            else
            {
                moneyInfos.Add(configList[i]);
            }
        }
        RefreshList();

        if (result != null && !string.IsNullOrEmpty(result.msg))
        {
            BaseWindowWrapper<MsgTipWindow>.Instance.ShowTip(result.msg);
            if (result.code == 0)
            {
                Singleton<HBSDKMgr>.Instance.SendEvent("cashPopInBtnSucCli", "{'source':'14'}");
            }
            else
            {
                Singleton<HBSDKMgr>.Instance.SendEvent("cashPopInBtnFailCli", "{'source':'14'}");
            }
        }

        // If the selected first-tab entry has just used its last remaining use, a new one is
        // auto-selected; otherwise the same button is selected again so its visuals and cost label
        // are refreshed.
        if (curSelectBtn != null && curSelectBtn.config != null)
        {
            if (curSelectBtn.config.type != 2 && curSelectBtn.config.residue <= 0)
            {
                RefreshBtnSelect();
            }
            else
            {
                SelectBtn(curSelectBtn);
            }
        }
    }

    private void HBBeansChange(object[] objs)
    {
        RefreshHBBean();
    }

    /// <summary>
    /// Only a code of 0 counts as bound; any other code just shows the returned message.
    /// </summary>
    private void WXBindMsg(object[] objs)
    {
        WXBindInfo info = (WXBindInfo)objs[0];
        if (info.code == 0)
        {
            RefreshBind();
            Singleton<HBSDKMgr>.Instance.SendEvent("WX_BIND", "");
        }
        else
        {
            BaseWindowWrapper<MsgTipWindow>.Instance.ShowTip(info.msg);
        }
    }
    #endregion

    #region onclick
    public void OnCloseClick()
    {
        Singleton<WindowMgr>.Instance.CloseWindow<HBRedeemWindow>();
        Singleton<HBSDKMgr>.Instance.SendEvent("cashPopClose", "{'source':'14'}");
    }

    private void OnRecordClick()
    {
        Singleton<WindowMgr>.Instance.OpenWindow<HBRecordWindow>();
    }

    /// <summary>
    /// Does nothing unless a button is selected and CanWithDraw passes. A successful click also
    /// ends a pending tutorial and schedules one delayed refresh.
    /// </summary>
    private void OnRedeemClick()
    {
        if (curSelectBtn != null)
        {
            if (curSelectBtn.CanWithDraw())
            {
                Singleton<HBSDKMgr>.Instance.WithDraw(curSelectBtn.config.id);
                if (!SingletonMonoBehavior<HBMgr>.Instance.HBRedeem && SingletonMonoBehavior<HBMgr>.Instance.HBRedeemClick)
                {
                    SingletonMonoBehavior<HBMgr>.Instance.HBRedeem = true;
                    ShowTutorial();
                }
                if (coDelayRefresh == null)
                {
                    coDelayRefresh = CoDelegator.Coroutine(DelayRefresh());
                }
            }
        }
    }

    /// <summary>
    /// Waits 2 s, requests the config list with true and redraws the buttons, then clears its
    /// handle so a later click can schedule another.
    /// </summary>
    private IEnumerator DelayRefresh()
    {
        yield return new WaitForSeconds(2f);
        Singleton<HBSDKMgr>.Instance.GetWithDrawConfigList(true);
        RefreshList();
        CoDelegator.StopCoroutineEx(coDelayRefresh);
        coDelayRefresh = null;
    }

    private void OnBindClick()
    {
        if (!Singleton<HBSDKMgr>.Instance.IsWXBind())
        {
            Singleton<HBSDKMgr>.Instance.WXBind();
        }
    }
    #endregion

    /// <summary>
    /// Null clears the selection and hides the bean-cost label; the label is shown only for a type
    /// 1 config and shows its fjBeans value.
    /// </summary>
    public void SelectBtn(HBRedeemBtn _btn)
    {
        curSelectBtn = _btn;
        RefreshBtn();
        redeemFB.gameObject.SetActive(_btn != null && _btn.config.type == 1);
        if (_btn != null)
        {
            txtRedeemFB.text = _btn.config.fjBeans.ToString();
        }
        ShowTutorial();
    }

    /// <summary>
    /// When already bound, the bind button is disabled and the lock and bound images are shown;
    /// when unbound, the reverse.
    /// </summary>
    private void RefreshBind()
    {
        bool isBind = Singleton<HBSDKMgr>.Instance.IsWXBind();
        btnBind.enabled = !isBind;
        imgWXLock.gameObject.SetActive(isBind);
        imgBind.gameObject.SetActive(isBind);
    }

    /// <summary>
    /// Reuses pooled buttons by index and clones the template only when the list grows. Surplus
    /// buttons are cleared and hidden, never destroyed, so the pools only grow.
    /// </summary>
    private void RefreshList()
    {
        txtFBCount.text = Singleton<HBSDKMgr>.Instance.curFBCount.ToString();

        for (int i = 0; i < quickInfos.Count; i++)
        {
            if (quickBtnList.Count <= i)
            {
                GameObject go = GameObject.Instantiate(quickBtnGo, quickBtnGo.transform.parent);

                HBRedeemBtn script = new HBRedeemBtn(go, HBRedeemType.Newer);
                quickBtnList.Add(script);
            }
            quickBtnList[i].SetData(quickInfos[i]);
        }

        for (int i = quickInfos.Count; i < quickBtnList.Count; i++)
        {
            quickBtnList[i].ClearData();
        }

        for (int i = 0; i < moneyInfos.Count; i++)
        {
            if (moneyBtnList.Count <= i)
            {
                GameObject go = GameObject.Instantiate(moneyBtnGo, moneyBtnGo.transform.parent);

                HBRedeemBtn script = new HBRedeemBtn(go, HBRedeemType.NotLimit);
                moneyBtnList.Add(script);
            }
            moneyBtnList[i].SetData(moneyInfos[i]);
        }

        for (int i = moneyInfos.Count; i < moneyBtnList.Count; i++)
        {
            moneyBtnList[i].ClearData();
        }
    }

    /// <summary>
    /// Updates each button's selection mark and uses one colour for the redeem button when the
    /// selection can be withdrawn and another when it cannot.
    /// </summary>
    private void RefreshBtn()
    {
        for (int i = 0; i < quickBtnList.Count; i++)
        {
            quickBtnList[i].Refresh(curSelectBtn);
        }
        for (int i = 0; i < moneyBtnList.Count; i++)
        {
            moneyBtnList[i].Refresh(curSelectBtn);
        }
        btnRedeem.GetComponent<Image>().color = ToolMgr.HtmlToColor((curSelectBtn != null && curSelectBtn.CanWithDraw()) ? "FFBE00" : "CDCDCD");
    }

    /// <summary>
    /// Display cash is beans truncated to one decimal at 10000 beans per unit, e.g. 12345 beans
    /// gives 12.345, truncated to 12, then 1.2.
    /// </summary>
    private void RefreshHBBean()
    {
        int beans = Singleton<HBSDKMgr>.Instance.curHBCount;
        txtHB.text = AcNumMgr.ACNum(beans);
        float cash = beans / 1000f;
        cash = ((int)cash) / 10f;
        txtMoney.text = "约：" + cash + "元";
    }

    /// <summary>
    /// Runs only while HBRedeemClick is set. The list finger is updated only if some first-tab
    /// config has balance exactly 0.3f and shows before a selection. The redeem-button finger shows
    /// once a button is selected. Both need at least 3000 beans and HBRedeem unset.
    /// </summary>
    private void ShowTutorial()
    {
        int beans = Singleton<HBSDKMgr>.Instance.GetBeansAmount();
        if (!SingletonMonoBehavior<HBMgr>.Instance.HBRedeemClick) return;
        for (int i = 0; i < quickBtnList.Count; i++)
        {
            if (quickBtnList[i].config != null && quickBtnList[i].config.balance == 0.3f)
            {
                firstRedeemFinger.gameObject.SetActive(!SingletonMonoBehavior<HBMgr>.Instance.HBRedeem && curSelectBtn == null && beans >= 3000);
                break;
            }
        }
        Finger.gameObject.SetActive(!SingletonMonoBehavior<HBMgr>.Instance.HBRedeem && curSelectBtn != null && beans >= 3000);
    }

    /// <summary>
    /// While the tutorial is pending, counts frame time; after maxHideTime (5 s) it marks the
    /// tutorial done so ShowTutorial hides both fingers and counting stops.
    /// </summary>
    private void Update()
    {
        if (!SingletonMonoBehavior<HBMgr>.Instance.HBRedeem && SingletonMonoBehavior<HBMgr>.Instance.HBRedeemClick)
        {
            curHideTime += Time.deltaTime;
            if (curHideTime >= maxHideTime)
            {
                SingletonMonoBehavior<HBMgr>.Instance.HBRedeem = true;
                ShowTutorial();
            }
        }
    }


    #region new
    /// <summary>
    /// Switches tabs: auto-selects a button in the new tab, restyles every tab button, and shows
    /// only that tab's panel.
    /// </summary>
    public void SelectRedeemType(HBRedeemType type)
    {
        curRedeemType = type;
        RefreshBtnSelect();

        for (int i = 0; i < redeemTypeBtnList.Count; i++)
        {
            redeemTypeBtnList[i].Refresh(curRedeemType);
        }

        QuickPanel.gameObject.SetActive(curRedeemType == HBRedeemType.Newer);
        MoneyPanel.gameObject.SetActive(curRedeemType == HBRedeemType.NotLimit);
    }

    /// <summary>
    /// A NotLimit button is always usable. For a Newer button, this walks backwards from the entry
    /// just before it while entries still have uses, so preBtn ends as the earliest of that
    /// unbroken run. Example: with residues A=1, B=2, checking C gives preBtn=A and false. A button
    /// not found in quickBtnList keeps index 0 and passes.
    /// </summary>
    public bool CheckCanUse(HBRedeemBtn btn, out HBRedeemBtn preBtn)
    {
        preBtn = null;
        int index = 0;
        switch (btn.type)
        {
            case HBRedeemType.Newer:
                for (int i = 0; i < quickBtnList.Count; i++)
                {
                    if (quickBtnList[i] == btn)
                    {
                        index = i;
                        break;
                    }
                }
                break;
            case HBRedeemType.NotLimit:
                return true;
        }
        for (int i = index - 1; i >= 0; i--)
        {
            // A missing config or an exhausted entry ends the run, so only the unbroken chain
            // directly before the button can block it.
            if (quickBtnList[i].config == null || quickBtnList[i].config.residue <= 0) break;
            preBtn = quickBtnList[i];
        }
        return preBtn == null;
    }

    /// <summary>
    /// Picks the first button in the active tab that passes CheckCanUse: in the first tab it must
    /// also have uses left, in the second it only needs a config. If none qualifies, the selection
    /// is cleared.
    /// </summary>
    private void RefreshBtnSelect()
    {
        HBRedeemBtn preBtn;
        switch (curRedeemType)
        {
            case HBRedeemType.Newer:
                for (int i = 0; i < quickBtnList.Count; i++)
                {
                    if (CheckCanUse(quickBtnList[i], out preBtn))
                    {
                        if (quickBtnList[i].config != null && quickBtnList[i].config.residue > 0)
                        {
                            SelectBtn(quickBtnList[i]);
                            return;
                        }
                    }
                }
                SelectBtn(null);
                break;
            case HBRedeemType.NotLimit:
                for (int i = 0; i < moneyBtnList.Count; i++)
                {
                    if (moneyBtnList[i].config != null && CheckCanUse(moneyBtnList[i], out preBtn))
                    {
                        SelectBtn(moneyBtnList[i]);
                        return;
                    }
                }
                SelectBtn(null);
                break;
        }
    }
    #endregion
}

/// <summary>
/// View for one amount entry, built from a cloned template; the owning list decides which config it
/// shows.
/// </summary>
public class HBRedeemBtn
{
    private GameObject go;
    private Button btnClick;
    private Image imgSelect;
    private Text txtMoney;
    private Image imgTip;
    private Text txtTip;
    private Image imgMask;
    private Transform finger;

    /// <summary>
    /// Last applied selection state, so Refresh touches the selection image only when it changes.
    /// </summary>
    private HBBtnState state;

    public HBWithDrawConfig config;
    /// <summary>
    /// Tab this button belongs to; CheckCanUse branches on it.
    /// </summary>
    public HBRedeemType type;

    /// <summary>
    /// Config is still null here, so the initial RefreshUI only syncs the selection image.
    /// </summary>
    public HBRedeemBtn(GameObject _go, HBRedeemType _type)
    {
        this.go = _go;
        this.type = _type;

        btnClick = go.GetComponent<Button>();
        btnClick.onClick.AddListener(OnClick);

        imgSelect = Util.GetChildControl<Image>(go, "imgSelect");
        txtMoney = Util.GetChildControl<Text>(go, "txtMoney");
        imgTip = Util.GetChildControl<Image>(go, "imgTip");
        txtTip = Util.GetChildControl<Text>(go, "imgTip/txtTip");
        imgMask = Util.GetChildControl<Image>(go, "imgMask");
        imgMask.gameObject.SetActive(false);

        RefreshUI();
    }

    public void SetData(HBWithDrawConfig _config)
    {
        config = _config;
        RefreshUI();
        go.SetActive(true);
    }

    /// <summary>
    /// Hides the button and drops its config so CanWithDraw and the selection logic treat it as
    /// empty.
    /// </summary>
    public void ClearData()
    {
        config = null;
        go.SetActive(false);
    }

    /// <summary>
    /// The ordering check runs first so a blocked entry shows a tip naming the earlier amount;
    /// preBtn is always set when CheckCanUse returns false. Entries with no withdrawals left are
    /// then ignored silently.
    /// </summary>
    private void OnClick()
    {
        HBRedeemBtn preBtn;
        if (!BaseWindowWrapper<HBRedeemWindow>.Instance.CheckCanUse(this, out preBtn))
        {
            BaseWindowWrapper<MsgTipWindow>.Instance.ShowTip("请先提现" + preBtn.config.balance + "元");
            return;
        }

        if (!CanWithDraw())
        {
            return;
        }

        BaseWindowWrapper<HBRedeemWindow>.Instance.SelectBtn(this);
    }

    public void Refresh(HBRedeemBtn _btn)
    {
        HBBtnState _state = this == _btn ? HBBtnState.Select : HBBtnState.UnSelect;
        if (state != _state)
        {
            state = _state;
            imgSelect.gameObject.SetActive(state == HBBtnState.Select);
        }
    }

    /// <summary>
    /// The remaining-uses tip appears only for type 1 with uses left, and the mask covers entries
    /// that cannot be withdrawn.
    /// </summary>
    private void RefreshUI()
    {
        imgSelect.gameObject.SetActive(state == HBBtnState.Select);
        if (config != null)
        {
            switch (config.type)
            {
                case 1:
                    txtTip.text = "剩余" + config.residue + "次";
                    break;
            }
            imgTip.gameObject.SetActive(config.type == 1 && config.residue > 0);
            imgMask.gameObject.SetActive(!CanWithDraw());
            txtMoney.text = config.balance + "元";
        }
    }

    /// <summary>
    /// Type 2 entries are always withdrawable once a config is set; other types need residue above
    /// zero.
    /// </summary>
    public bool CanWithDraw()
    {
        return config != null && (config.type == 2 || config.residue > 0);
    }
}

/// <summary>
/// Tab switch button; it holds only its own tab type and defers the switch to the window.
/// </summary>
public class HBRedeemTypeBtn
{
    private GameObject go;
    private HBRedeemType type;

    private Image imgBG;
    private Image imgSelect;
    private Outline outline;
    private Text txtDesc;

    private Button btnClick;

    public HBRedeemTypeBtn(GameObject _go, HBRedeemType _type)
    {
        go = _go;
        type = _type;
        imgBG = go.GetComponent<Image>();
        imgSelect = Util.GetChildControl<Image>(go, "Image");
        outline = go.GetComponent<Outline>();
        txtDesc = Util.GetChildControl<Text>(go, "Text");
        btnClick = go.GetComponent<Button>();
        btnClick.onClick.AddListener(OnClick);
    }

    /// <summary>
    /// Applies one set of colours and the selection image to the current tab and another set to the
    /// rest.
    /// </summary>
    public void Refresh(HBRedeemType curType)
    {
        imgBG.color = ToolMgr.HtmlToColor(type == curType ? "DAF8C4" : "F3D48C");
        outline.effectColor = ToolMgr.HtmlToColor(type == curType ? "4F8B39" : "A86532");
        txtDesc.color = ToolMgr.HtmlToColor(type == curType ? "4F8B39" : "A86532");
        imgSelect.gameObject.SetActive(type == curType);
    }

    private void OnClick()
    {
        BaseWindowWrapper<HBRedeemWindow>.Instance.SelectRedeemType(type);
    }
}
