/*
 * Slides a reward-offer panel in and out in response to ShowDoubleReward messages, styles it for
 * the current reward type, and on click shows an ad whose success callback grants that reward.
 * Awake runs InitCtrl and then InitMsg, and OnDestroy removes the subscriptions. The tweener field
 * is shared state: while a slide is running, clicks are ignored and show or hide requests are
 * dropped, though the fill bar still updates. The panel's active flag is what the code treats as
 * "shown".
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DoubleRewardProxy : MonoBehaviour
{
    [HideInInspector] public Transform panel;
    private Image imgBG;
    private Outline outLine;
    [HideInInspector] public Image imgIcon;
    private Text txtMul;
    private Image imgAD;
    private Text txtDesc;
    private Image imgProgress;
    [HideInInspector] public Image imgFill;
    [HideInInspector] public Button button;
    /// <summary>
    /// Only messages whose type is in this list are handled by this instance.
    /// </summary>
    public List<DoubleRewardType> typeList = new List<DoubleRewardType>();
    /// <summary>
    /// Local positions of the panel when hidden and when shown; Show and Hide tween between them
    /// over animTime seconds.
    /// </summary>
    public Vector3 hidePos;
    public Vector3 showPos;
    public float animTime = 0.25f;
    private DoubleRewardType curType;
    /// <summary>
    /// Non-null only while a slide tween runs; each OnComplete sets it back to null.
    /// </summary>
    [HideInInspector] public Tweener tweener;

    private void Awake()
    {
        InitCtrl();
        InitMsg();
    }

    public virtual void InitCtrl()
    {
        panel = Util.GetChildControl<Transform>(gameObject, "panel");
        // Starts inactive, so the first ShowDoubleReward with isShow true will style and slide it
        // in.
        panel.gameObject.SetActive(false);
        imgBG = Util.GetChildControl<Image>(gameObject, "panel/bg");
        outLine = Util.GetChildControl<Outline>(gameObject, "panel/top");
        imgIcon = Util.GetChildControl<Image>(gameObject, "panel/top/imgIcon");
        txtMul = Util.GetChildControl<Text>(gameObject, "panel/top/txtMul");
        imgAD = Util.GetChildControl<Image>(gameObject, "panel/top/imgAD");
        txtDesc = Util.GetChildControl<Text>(gameObject, "panel/layout/txtDesc");
        imgProgress = Util.GetChildControl<Image>(gameObject, "panel/layout/imgProgress");
        imgFill = Util.GetChildControl<Image>(gameObject, "panel/layout/imgProgress/imgFill");
        button = Util.GetChildControl<Button>(gameObject, "panel");
    }

    private void OnEnable()
    {
        // Each enable snaps the panel back to hidePos, so the next Show slides in from there.
        panel.transform.localPosition = hidePos;
    }

    private void OnDestroy()
    {
        ClearMsg();
    }

    public virtual void InitMsg()
    {
        button.onClick.AddListener(OnClick);
        Send.RegisterMsg(SendType.ShowDoubleReward, ShowDoubleReward);
    }

    public virtual void ClearMsg()
    {
        button.onClick.RemoveListener(OnClick);
        Send.UnregisterMsg(SendType.ShowDoubleReward, ShowDoubleReward);
    }

    public virtual void OnClick()
    {
        // Clicks during a slide do nothing.
        if (tweener != null)
        {
            return;
        }

        // Ant and any type outside the switch use this default placement name.
        string spaceName = "OtherAD";
        switch (curType)
        {
            case DoubleRewardType.Cash:
                spaceName = "12";
                break;
            case DoubleRewardType.Speed:
                spaceName = "11";
                break;
            case DoubleRewardType.Ant:
                break;
        }

        // Only the success path is handled; SuccessAD runs when the ad reports success.
        HBSDKMgr.Instance.ShowAd(spaceName, SuccessAD, null);
    }

    public virtual void SuccessAD()
    {
        DoubleRewardInfo info = DoubleRewardMgr.Instance.GetInfo(curType);
        // GetInfo may return null; then no reward is granted, but ShowTouchHB below still runs.
        info?.GetReward();
        HBMgr.Instance.ShowTouchHB(HBSDKMgr.Instance.GetHBConfig(HBSDKMgr.REWARD_ID_DOUBLE), 15);
    }

    private void ShowDoubleReward(object[] objs)
    {
        // The payload order is type, show flag, then percent; a different order or type makes
        // these casts throw.
        DoubleRewardType type = (DoubleRewardType) objs[0];
        bool isShow = (bool) objs[1];
        float percent = (float) objs[2];

        // A visible panel keeps its type: a message for another type is ignored until the panel is
        // hidden again.
        if (typeList.Contains(type) && (type == curType || !panel.gameObject.activeSelf))
        {
            curType = type;
            // Show or hide requests that arrive mid-slide are dropped, not queued; a later message
            // must repeat them.
            if (tweener == null)
            {
                if (!panel.gameObject.activeSelf && isShow)
                {
                    // Styling runs before Show, so the panel slides in already showing the new
                    // type.
                    RefreshType();
                    Show();
                }
                else if (panel.gameObject.activeSelf && !isShow)
                {
                    Hide();
                }
            }

            // The bar shows the remaining share: percent 0.25 gives a fillAmount of 0.75.
            imgFill.fillAmount = 1 - percent;
        }
    }

    private bool IsADReady()
    {
        return true;
    }

    private DoubleRewardType RandomType()
    {
        DoubleRewardType type = DoubleRewardType.None;
        if (typeList.Count > 0)
        {
            if (typeList.Count > 1)
            {
                type = typeList[UnityEngine.Random.Range(0, typeList.Count)];
            }
            else
            {
                type = typeList[0];
            }
        }

        return type;
    }

    public virtual void RefreshType()
    {
        // With None, the previous colors, icon and texts stay as they were.
        if (curType == DoubleRewardType.None)
        {
            return;
        }

        var bgColorStr = "";
        var iconSpriteStr = "";
        // Only Ant overrides the multiplier, replacing "x2" with "+12".
        var mulStr = "x2";
        var descStr = "Double{0}Cash";
        switch (curType)
        {
            case DoubleRewardType.Cash:
                bgColorStr = "FFA717";
                iconSpriteStr = "money16";
                descStr = "Double{0}Cash";
                break;
            case DoubleRewardType.Speed:
                bgColorStr = "2CBDFF";
                iconSpriteStr = "SpeedIcon";
                descStr = "Double{0}Speed";
                break;
            case DoubleRewardType.Ant:
                bgColorStr = "F908A6";
                iconSpriteStr = "AntSquadIcon";
                mulStr = "+12";
                descStr = "Ant{0}Squad";
                break;
        }

        imgBG.color = ToolMgr.HtmlToColor(bgColorStr);
        outLine.effectColor = ToolMgr.HtmlToColor(bgColorStr);
        // Only the Ant icon is tinted with the background color; the others stay white.
        imgIcon.color = ToolMgr.HtmlToColor(curType == DoubleRewardType.Ant ? bgColorStr : "FFFFFF");
        ToolMgr.SetSprite(imgIcon, iconSpriteStr, "UI");
        txtMul.text = mulStr;
        var descValue = RefLanguage.GetValue(descStr);
        // The localized string is formatted with "\n" as {0}, so its placeholder becomes a line
        // break.
        Util.SetText(txtDesc, string.Format(descValue, "\n"));
    }

    public virtual void Show()
    {
        // Activated before the tween starts so the slide is visible and activeSelf reads as shown
        // at once.
        panel.gameObject.SetActive(true);
        tweener = panel.transform.DOLocalMove(showPos, animTime).OnComplete(() =>
        {
            tweener = null;
        });
    }

    public virtual void Hide()
    {
        tweener = panel.transform.DOLocalMove(hidePos, animTime).OnComplete(() =>
        {
            tweener = null;
            // Deactivated only after the slide finishes, so activeSelf stays true during the hide
            // animation.
            panel.gameObject.SetActive(false);
        });
    }
}
