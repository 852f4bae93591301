/*
 * Offers a super ant reward in a BaseRewardWindow popup. OpenWindow stores the caller's callback
 * and reads the ant type in use, and opens only for types other than None and Squad. RefreshUI
 * shows that type's count and icon. Collect treats only the 3x multiplier as success: it sends
 * UseSuperAnt, tells the callback true or false, and always closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuperAntWindow : BaseRewardWindow<SuperAntWindow>
{
    // ant的类型
    private AntType antType;

    private Image imgIcon;

    protected override void InitCtrl()
    {
        base.InitCtrl();

        imgIcon = Util.GetChildControl<Image>(gameObject, "BG/imgIcon");
    }

    protected override void OnPreOpen()
    {
        // Set before base.OnPreOpen so the base class sees the SuperAnt type on every opening.
        this.rewardType = RewardWinType.SuperAnt;
        base.OnPreOpen();
        // With no callback from OpenWindow, VipAntCtrl's CallBack receives the result instead.
        if (this.callback == null)
        {
            this.callback += SingletonMonoBehavior<VipAntCtrl>.Instance.CallBack;
        }
    }


    protected override void OnOpen()
    {
        base.OnOpen();
    }

    protected override void InitMsg()
    {
        base.InitMsg();
    }

    protected override void ClearMsg()
    {
        base.ClearMsg();
    }

    public override void Collect(float mul)
    {
        // Only an exact 3 counts as the ad path; any other multiplier reports false and sends
        // nothing.
        if (mul == 3f)
        {
            Send.SendMsg(SendType.UseSuperAnt);
        }
        this.callback?.Invoke(mul == 3f);
        Singleton<WindowMgr>.Instance.CloseWindow<SuperAntWindow>();
    }

    public override void RefreshUI()
    {
        this.reward = Singleton<SuperAntMgr>.Instance.GetCount(antType);
        this.txtBaseReward.text = "+" + this.reward;
        Util.SetText(this.txtTitle, "Super Ant");
        Util.SetText(this.txtDesc, "Watch an ad to get");
        ToolMgr.SetSprite(imgIcon, SuperAntMgr.GetIconStr(antType), "UI");
    }

    public override void OpenWindow(RewardWinType _type, System.Action<bool> _callback = null)
    {
        this.rewardType = _type;
        this.callback = _callback;
        antType = Singleton<SuperAntMgr>.Instance.curUseType;
        // For None or Squad the window stays shut, and the callback stored above is never called.
        if (antType == AntType.None || antType == AntType.Squad)
        {
            return;
        }

        Singleton<WindowMgr>.Instance.OpenWindow<SuperAntWindow>();

    }
}
