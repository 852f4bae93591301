/*
 * Shows a one-line message and closes it by itself after 1.5 seconds. ShowTip sets the text before
 * opening the window, and OnPreOpen resets the timer. Update closes the window once the timer
 * reaches its limit, and the close button only jumps the timer to that limit.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MsgTipWindow : BaseWindowWrapper<MsgTipWindow>
{
    private Text txtTitle;
    private Button btnClose;

    private float closeTime = 1.5f;
    /// <summary>
    /// Seconds since this opening; it is compared with closeTime every frame.
    /// </summary>
    private float curTime;

    protected override void InitCtrl()
    {
        txtTitle = Util.GetChildControl<Text>(gameObject, "imgBG/txtTitle");
        btnClose = Util.GetChildControl<Button>(gameObject, "btnClose");
    }

    protected override void OnPreOpen()
    {
        // Restarting from zero gives every opening the full 1.5 seconds, even when the tip is
        // shown again soon after.
        curTime = 0;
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

    public void ShowTip(string titleStr)
    {
        Util.SetText(txtTitle, titleStr);
        Singleton<WindowMgr>.Instance.OpenWindow<MsgTipWindow>();
    }

    private void OnCloseClick()
    {
        // Setting the timer to its limit makes the next Update close the window and reset the
        // timer.
        curTime = closeTime;
    }

    private void Update()
    {
        curTime += Time.deltaTime;
        if(curTime >= closeTime)
        {
            curTime = 0;
            Singleton<WindowMgr>.Instance.CloseWindow<MsgTipWindow>();
        }
    }
}
