/*
 * Shows the current count from HBSDKMgr on a panel, along with a floating "+N" gain popup, a
 * red-dot marker and a finger tutorial hint on its button. Init runs from Awake to cache the child
 * controls and hide the popup, dot and finger. OnEnable refreshes the display and registers the
 * message handlers and the click listener, and OnDisable and OnDestroy both remove them. Incoming
 * messages update the count, play the gain animation, forward fly-effect requests aimed at
 * imgCoin, or refresh the dot, while a click opens the redeem window.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HBPanel : MonoBehaviour
{
    Image imgCoin;
    Text txtCoin;

    Image imgGet;
    Text txtGet;
    /// <summary>
    /// Resting position of the popup, so every gain animation restarts from the same spot rather
    /// than from where the last one ended.
    /// </summary>
    Vector3 posGet;

    Button btnClick;
    Image imgDot;

    /// <summary>
    /// tweener holds the move tween and later the image fade, and tweener2 holds the text fade, so
    /// GetHB can kill whichever tweens are still running.
    /// </summary>
    Tweener tweener;
    Tweener tweener2;
    Transform finger;


    private void Awake()
    {
        Init();
    }

    public void Init()
    {
        imgCoin = Util.GetChildControl<Image>(gameObject, "imgCoin");
        txtCoin = Util.GetChildControl<Text>(gameObject, "txtGold");

        imgGet = Util.GetChildControl<Image>(gameObject, "imgGet");
        txtGet = Util.GetChildControl<Text>(gameObject, "imgGet/txtGet");
        posGet = imgGet.transform.localPosition;
        imgGet.gameObject.SetActive(false);
        
        btnClick = Util.GetChildControl<Button>(gameObject, "Button");
        imgDot = Util.GetChildControl<Image>(gameObject, "Button/imgDot");
        imgDot.gameObject.SetActive(false);

        finger = Util.GetChildControl<Transform>(gameObject, "Button/Finger");
        finger.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        ClearMsg();
    }

    private void OnEnable()
    {
        // Handlers are unregistered while the panel is disabled, so the count, dot and finger are
        // re-read here to catch changes missed while it was hidden.
        int hbcount = Singleton<HBSDKMgr>.Instance.curHBCount;
        txtCoin.text = AcNumMgr.ACNum(hbcount);
        
        imgGet.gameObject.SetActive(false);
        finger.gameObject.SetActive(false);
        imgDot.gameObject.SetActive(Singleton<HBSDKMgr>.Instance.IsWithdrawRedotShow());

        ShowTutorial();
        InitMsg();
    }

    private void OnDisable()
    {
        ClearMsg();
    }

    void InitMsg()
    {
        Send.RegisterMsg(SendType.GetHB, GetHB);
        Send.RegisterMsg(SendType.HBBeansChange, HBBeansChange);
        Send.RegisterMsg(SendType.SetFlyHBTarget, SetFlyHBTarget);
        Send.RegisterMsg(SendType.HBCheckRedDot, HBCheckRedDot);
        btnClick.onClick.AddListener(OnClick);
    }

    void ClearMsg()
    {
        Send.UnregisterMsg(SendType.GetHB, GetHB);
        Send.UnregisterMsg(SendType.HBBeansChange, HBBeansChange);
        Send.UnregisterMsg(SendType.SetFlyHBTarget, SetFlyHBTarget);
        Send.UnregisterMsg(SendType.HBCheckRedDot, HBCheckRedDot);
        btnClick.onClick.RemoveListener(OnClick);
    }

    void GetHB(params object[] objs)
    {
        // objs[0] must be a boxed int or the cast throws, and the count text is taken from
        // curHBCount rather than computed from this value.
        int count = (int)objs[0];
        txtCoin.text = AcNumMgr.ACNum(Singleton<HBSDKMgr>.Instance.curHBCount);
        txtGet.text = "+" + count;

        // Kills any tweens still running so an old fade cannot keep lowering alpha after
        // ResetColor has restored it.
        tweener?.Kill();
        tweener2?.Kill();

        imgGet.transform.localPosition = posGet;
        ResetColor();
        imgGet.gameObject.SetActive(true);

        // For example, with posGet.y at 120 the popup drops to 70 over 0.5s, then the image and
        // text fade to alpha 0 over 1s, and the popup stays active but invisible.
        tweener = imgGet.transform.DOLocalMoveY(posGet.y - 50, 0.5f).OnComplete(() =>
        {
            tweener = imgGet.DOFade(0f, 1f);
            tweener2 = txtGet.DOFade(0f, 1f);
        });

        ShowTutorial();
    }

    void HBBeansChange(params object[] objs)
    {
        txtCoin.text = AcNumMgr.ACNum(Singleton<HBSDKMgr>.Instance.curHBCount);
    }

    void HBCheckRedDot(params object[] objs)
    {
        // While the redeem window is open, the dot is left as it is.
        if (!HBRedeemWindow.Instance.gameObject.activeSelf)
            imgDot.gameObject.SetActive(Singleton<HBSDKMgr>.Instance.IsWithdrawRedotShow());
    }

    void SetFlyHBTarget(params object[] objs)
    {
        // The sender must pass seven values in exactly this order and these types, or the casts
        // throw.
        HBConfig config = (HBConfig)objs[0];
        int gain = (int)objs[1];
        Vector3 startPos = (Vector3)objs[2];
        bool auto = (bool)objs[3];

        int count = (int)objs[4];
        bool animFly = (bool)objs[5];
        float disableTime = (float)objs[6];
                
        Vector3 toPosition = imgCoin.transform.position;
        SingletonMonoBehavior<GainCoinCtrl>.Instance.ShowFlyEffect(config, gain, startPos,
            toPosition, auto, count, animFly, disableTime);
    }

    void ShowTutorial()
    {
        // This only turns the finger on, and OnEnable hides it first, so it shows while the count
        // is at least 3000 and HBRedeemClick is still false.
        if (Singleton<HBSDKMgr>.Instance.curHBCount >= 3000
            && !SingletonMonoBehavior<HBMgr>.Instance.HBRedeemClick)
        {
            finger.gameObject.SetActive(true);
        }
    }

    void ResetColor()
    {
        // The fade leaves both alphas at 0, so they are put back to 1 before the popup is shown
        // again.
        Color colorImage = imgGet.color;
        colorImage.a = 1f;
        Color colorText = txtGet.color;
        colorText.a= 1f;

        imgGet.color = colorImage;
        txtGet.color = colorText;
    }

    void OnClick()
    {
        // A click while the finger is showing sets HBRedeemClick, so ShowTutorial stops showing
        // the finger from then on.
        if (Singleton<HBSDKMgr>.Instance.curHBCount >= 3000
            && !SingletonMonoBehavior<HBMgr>.Instance.HBRedeemClick
            && finger.gameObject.activeSelf)
        {
            SingletonMonoBehavior<HBMgr>.Instance.HBRedeemClick = true;
            finger.gameObject.SetActive(false);
        }

        Singleton<WindowMgr>.Instance.OpenWindow<HBRedeemWindow>();
        Singleton<HBSDKMgr>.Instance.SendEvent("withdraw", "");

        SingletonMonoBehavior<HBMgr>.Instance.HBDotTip = false;
        imgDot.gameObject.SetActive(false);

        // The record request goes out only while canRefreshRecord is true and clears it, so later
        // clicks skip the request while the flag stays false.
        if (SingletonMonoBehavior<HBMgr>.Instance.canRefreshRecord)
        {
            SingletonMonoBehavior<HBMgr>.Instance.canRefreshRecord = false;
            Singleton<HBSDKMgr>.Instance.GetWithdrawRecord();
        }
    }
}
