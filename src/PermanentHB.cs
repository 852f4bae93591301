/*
 * Runs a timed reward button. It counts down hideTime seconds, then marks itself collectable and
 * shows a ready label. A tap before the countdown ends only shows a tip; a tap after it shows an
 * ad through HBMgr. A successful result clears canCollect, which restarts the countdown. ShowBtn
 * and HideBtn slide the button in and out over 0.5 seconds and broadcast its visibility.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PermanentHB : SingletonMonoBehavior<PermanentHB>
{
    private Button button;
    private Vector3 btnPos;
    private float offsetX = -150;

    private Text txtTime;

    private float showTime = 120;

    /// <summary>
    /// Last whole second written to txtTime; it starts at 60, so the label is written only once the
    /// rounded remainder differs from that.
    /// </summary>
    private int countTime = 60;

    /// <summary>
    /// Countdown length in seconds before the button can be collected.
    /// </summary>
    private float hideTime = 60;
    private bool btnShow;
    private float curTime;
    public bool pause;
    public bool canCollect;

    private void Awake()
    {
        button = Util.GetChildControl<Button>(gameObject, "Button");
        btnPos = button.transform.localPosition;
        txtTime = Util.GetChildControl<Text>(gameObject, "Button/txtTime");
        showTime = Singleton<HBSDKMgr>.Instance.GetHBCD(HBCDType.UpLeft);
        InitMsg();
    }

    private void OnDestroy()
    {
        ClearMsg();
    }

    private void InitMsg()
    {
        button.onClick.AddListener(OnClick);
    }

    private void ClearMsg()
    {
        button.onClick.RemoveListener(OnClick);
    }

    private void OnClick()
    {
        if (canCollect)
        {
            SingletonMonoBehavior<HBMgr>.Instance.ShowHBInterAD(HBSDKMgr.REWARD_ID_PERMANENT, true, CallBack);
        }
        else
        {
            BaseWindowWrapper<MsgTipWindow>.Instance.ShowTip("倒计时结束可领取");
        }
    }

    private void CallBack(bool success)
    {
        if (success)
        {
            // A failed or cancelled ad leaves canCollect true, so the player can tap again
            // straight away.
            canCollect = false;
        }
    }

    private void ShowBtn()
    {
        // Does nothing while the button is already active; otherwise it places the button offsetX
        // to the left and slides it back to its saved position.
        if(!button.gameObject.activeSelf)
        {
            button.enabled = true;
            button.transform.localPosition = btnPos + new Vector3(offsetX, 0, 0);
            button.gameObject.SetActive(true);
            button.transform.DOLocalMoveX(btnPos.x, 0.5f);
            btnShow = true;
            Send.SendMsg(SendType.PermanentHBBtnShow, true, false);
        }
    }

    public void HideBtn()
    {
        // Disabling the button first stops clicks during the 0.5 second slide; the object is
        // deactivated only when the tween completes.
        button.enabled = false;
        button.transform.DOLocalMoveX(btnPos.x + offsetX, 0.5f).OnComplete(() =>
        {
            button.gameObject.SetActive(false);
        });
        btnShow = false;
        showTime = Singleton<HBSDKMgr>.Instance.GetHBCD(HBCDType.UpLeft);
        Send.SendMsg(SendType.PermanentHBBtnShow, false, false);
    }

    private void Update()
    {
        if(!canCollect)
        {
            curTime += Time.deltaTime;
            // Example: after 12.4 seconds, RoundToInt(60 - 12.4) gives 48 and the label shows
            // "48s"; it is rewritten only when that whole number changes.
            var tempCountTime = Mathf.RoundToInt(hideTime - curTime);
            if (tempCountTime != countTime)
            {
                countTime = tempCountTime;
                txtTime.text = countTime + "s";
            }

            if (curTime >= hideTime)
            {
                // Resetting here means the next countdown starts from zero once a successful
                // collect clears canCollect.
                curTime = 0;

                txtTime.text = "可领取";
                canCollect = true;
            }
        }
        
    }
}
