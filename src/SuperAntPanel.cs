/*
 * Shows a timed booster panel on a ShowSuperAntPanel message, drains its fill bar over showTime
 * seconds, and slides it away when time runs out or the booster window reports success. The pause
 * flag gates the countdown: it starts set, is cleared on show, and is set while the window is
 * open.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SuperAntPanel : DoubleRewardProxy
{
    private bool pause = true;
    private float showTime = 30f;
    float curTime = 0;

    public override void InitCtrl()
    {
        base.InitCtrl();
    }

    public override void InitMsg()
    {
        button.onClick.AddListener(OnClick);

        Send.RegisterMsg(SendType.ShowSuperAntPanel, ShowSuperAntPanel);
    }

    public override void ClearMsg()
    {
        button.onClick.RemoveListener(OnClick);

        Send.UnregisterMsg(SendType.ShowSuperAntPanel, ShowSuperAntPanel);
    }

    void ShowSuperAntPanel(object[] _objs)
    {
        pause = false;
        curTime = 0;
        RefreshType();
        Show();
    }

    public override void OnClick()
    {
        pause = true;

        BaseWindowWrapper<SuperAntWindow>.Instance.OpenWindow(RewardWinType.SuperAnt, CallBack);
    }
    void CallBack(bool success)
    {
        pause = false;

        if (success)
        {
            Hide();
        }
    }

    public override void RefreshType()
    {
        ToolMgr.SetSprite(imgIcon, SuperAntMgr.GetIconStr(Singleton<SuperAntMgr>.Instance.curUseType), "UI", false);
    }

    public override void Hide()
    {
        // Slides out before deactivating, so HideFly goes out only after the panel is off screen.
        tweener = panel.transform.DOLocalMove(hidePos, animTime).OnComplete(delegate
        {
            tweener = null;
            panel.gameObject.SetActive(false);
            Send.SendMsg(SendType.HideFly);
        });
    }

    void Update()
    {
        if (pause) return;

        curTime += Time.deltaTime;
        // Fill drains linearly: at curTime 15 of 30 it is 0.5.
        imgFill.fillAmount = 1- curTime / showTime;
        if (curTime >= showTime)
        {
            pause = true;
            curTime = 0;
            Hide();
        }
    }
}
