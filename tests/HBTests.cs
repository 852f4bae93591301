/*
 * Checks the red packets: the popup of each type, what a claim credits, the flying bubble, drops,
 * the announcements, the redeem options and the SDK callback. The first three tests script the
 * example through GameRun; one then runs it again on the same save folder. The rest call the
 * classes in-process after Fresh and set beans and options on HBSdkNative.Server directly. Every
 * listener and every replaced writer is removed again before the test ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HBSdk;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HBTests
{
    /// <summary>
    /// W is the red-packet popup's image root, M the main window's root and R the redeem window's
    /// image root.
    /// </summary>
    const string W = "UIRootTwoD/HBRewardWindow/imgBG/", M = "UIRootTwoD/MainWindow/Root/", R = "UIRootTwoD/HBRedeemWindow/imgBG/";
    /// <summary>
    /// The cloned buttons of the quick options; the script picks one by a bracketed index, [0]
    /// being the first.
    /// </summary>
    const string Quick = R + "Scroll/layout/Redeem/Quick/buttons/go(Clone)";

    [Fact]
    public void RedPacketsFromTapsTheTimerTheBubbleAndTheDropFlyToTheBeansAndAreRedeemed()
    {
        // One long script through taps on the ground, the permanent packet, the bubble, a drop and
        // the redeem window, in the order the asserts below read them.
        var game = new GameRun().Play(string.Join(";",
            "touch 500 500", "show UIRootTwoD/HBRewardWindow", "show UIRootTwoD/modalCanvas", $"tap {W}btnClose",
            $"tap {M}PermanentHB/Button", "show UIRootTwoD/MsgTipWindow",
            $"tap {W}btnAD", "wait 0.5", $"show {M}HBPanel",
            "touch 500 500", "wait 20", "touch 500 500", "show UIRootTwoD/HBRewardWindow", "wait 1", $"tap {W}btnClose",
            "wait 40", $"show {M}PermanentHB", $"tap {M}PermanentHB/Button", "show UIRootTwoD/HBRewardWindow",
            $"tap {W}btnAD", "wait 2.5", $"show {M}PermanentHB",
            $"tap {M}FlyRewardProxy/bg", $"tap {W}btnAD", "wait 0.2", "show UIRootTwoD/HBRewardWindow", "show UIRootTwoD/MsgTipWindow",
            "wait 2", "show UIRootTwoD/MsgTipWindow", "wait 1", $"tap {W}btnAD", "wait 2.5", $"show {M}HBPanel",
            $"tap {M}FlyRewardProxy/bg", $"tap {M}HBPanel/Button/imgDot",
            $"tap {M}HBDropPos/pos0/HB/HBDrop", "wait 1.1", $"tap {W}btnAD", "wait 0.2", $"tap {M}HBDropPos/pos0/HB/HBDrop",
            $"tap {M}HBPanel/Button/Finger", $"tap {M}HBPanel/Button", $"tap {M}HBPanel/Button/Finger", $"show {R}Scroll/layout",
            $"tap {Quick}[1]", "show UIRootTwoD/MsgTipWindow", $"tap {R}btnRedeem", "wait 0.1", "show UIRootTwoD/MsgTipWindow",
            $"tap {R}Scroll/layout/Bind/btnBind", "wait 0.1", $"tap {R}btnRedeem", "wait 0.1", $"show {R}Scroll/layout", "show UIRootTwoD/MsgTipWindow",
            $"tap {R}btnRedeem", "wait 0.1", "show UIRootTwoD/MsgTipWindow",
            $"tap {R}Scroll/layout/Cur/btnRecord", "show UIRootTwoD/HBRecordWindow",
            $"tap {R}Scroll/layout/TypeBtn/layout/btnNotLimit", $"show {R}Scroll/layout/Redeem"));

        // 点击地面：插屏红包（类型 2）和点击奖励
        Assert.Equal(new[] { "200", "200", "2,000", "1,500" }, game.Shown("imgBG/txtCoin").Take(4));
        // The first popup, from a touch of the ground, offers a direct claim, and btnClose could
        // not be tapped on it.
        Assert.Equal("直接领取", game.Shown("btnAD/txtTip")[0]);
        Assert.Equal("+10", game.Shown("FxHB/Text")[0]);
        Assert.Contains("tap: " + W + "btnClose is not shown", game.Err);
        Assert.Equal("倒计时结束可领取", game.Shown("MsgTipWindow/imgBG/txtTitle")[0]);
        Assert.Equal(new[] { "210", "+200" }, new[] { game.Shown("HBPanel/txtGold")[0], game.Shown("imgGet/txtGet")[0] });
        // 常驻红包（类型 1）：看广告领取，倒计时重来
        Assert.Equal(new[] { "可领取", "60s" }, game.Shown("PermanentHB/Button/txtTime"));
        Assert.Equal(new[] { "直接领取", "领取2,000", "领取1,500" }, game.Shown("btnAD/txtTip").Skip(1).Take(3));
        Assert.Equal("<color='#2FDC7E'>5倍领取</color>后可兑换0.2元", game.Shown("HBMoney/txtTip")[2]);
        // 飞行气泡（类型 3）：广告冷却中领取失败，弹窗留着，提示 1.5 秒后自己关
        Assert.Equal("直接领取", game.Shown("btnCollect/txtTip").Last());
        Assert.Contains("【HBResult】 :视频未播放", game.Err);
        Assert.Equal(new[] { "倒计时结束可领取", "视频冷却中，3秒后再试" }, game.Shown("MsgTipWindow/imgBG/txtTitle").Take(2));
        Assert.Equal(new[] { "3,720", "+1500" }, new[] { game.Shown("HBPanel/txtGold")[1], game.Shown("imgGet/txtGet")[1] });
        Assert.Contains("tap: " + M + "FlyRewardProxy/bg is not shown", game.Err);
        // 掉落红包领取后空出位置；3000 珠宝时红点和手指，点一下手指消失
        Assert.Contains("tap: " + M + "HBPanel/Button/imgDot takes no tap", game.Err);
        Assert.Contains("tap: " + M + "HBDropPos/pos0/HB/HBDrop is not shown", game.Err);
        Assert.Contains("tap: " + M + "HBPanel/Button/Finger takes no tap", game.Err);
        Assert.Contains("tap: " + M + "HBPanel/Button/Finger is not shown", game.Err);
        // 提现
        Assert.Equal(new[] { "4,020", "1,020" }, game.Shown("Cur/txtHB"));
        Assert.Equal("约：0.4元", game.Shown("Cur/txtMoney")[0]);
        // Quick buttons [0] to [2] offer 0.3, 0.5 and 1; the first one's count falls from two left
        // to one after the withdrawal.
        Assert.Equal(new[] { "0.3元", "0.5元", "1元" }, new[] { "[0]", "[1]", "[2]" }.Select(i => game.Shown("Quick/buttons/go(Clone)" + i + "/txtMoney")[0]));
        Assert.Equal(new[] { "剩余2次", "剩余1次" }, game.Shown("Quick/buttons/go(Clone)[0]/imgTip/txtTip"));
        // The tips in order: withdraw 0.3 first, bind first, success, then too few beans.
        Assert.Equal(new[] { "请先提现0.3元", "请先绑定账号", "提现0.3元成功", "珠宝不足，还差1980" },
            game.Shown("MsgTipWindow/imgBG/txtTitle").Skip(2));
        // The record's date must look like year-month-day hour:minute.
        Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d$", game.Shown("view(Clone)/txtDate")[0]);
        Assert.Equal(new[] { "0.3元", "新人提现到零钱", "已到账" },
            new[] { game.Shown("view(Clone)/txtMoney")[0], game.Shown("view(Clone)/txtDesc")[0], game.Shown("view(Clone)/imgState/txtState")[0] });
        Assert.Equal(new[] { "5元", "10元" }, game.Shown("Money/buttons/go(Clone)[0]/txtMoney").Concat(game.Shown("Money/buttons/go(Clone)[1]/txtMoney")));

        // 重启后服务器的珠宝和档位次数都还在
        game.Play($"wait 0.1;show {M}HBPanel;tap {M}HBPanel/Button;show {Quick}[0]");
        Assert.Equal("1,020", game.Shown("HBPanel/txtGold")[0]);
        Assert.Equal("剩余1次", game.Shown("imgTip/txtTip")[0]);
    }

    [Fact]
    public void TheBubbleComesAfterAMinuteAndLeavesAMinuteLaterWhileTheAnnouncementsTakeTurns()
    {
        string icon = M + "FlyRewardProxy/bg/imgIcon";
        // Reads the announcement at 11 and 30 seconds and taps the bubble icon at 30, 61 and 123
        // seconds.
        var game = new GameRun().Play($"wait 11;show {M}HBGetInfoProxy;wait 19;show {M}HBGetInfoProxy;tap {icon};wait 31;tap {icon};wait 62;tap {icon}");
        Assert.Equal(new[] { "玩家1***8提现了0.3元", "玩家7***2提现了5元" }, game.Shown("HBGetInfoProxy/mask/Text"));
        // Cuts "tap: " and the icon path from each tap error, leaving only the reason.
        string[] taps = game.Err.Split('\n').Where(l => l.StartsWith("tap: ")).Select(l => l.Substring(5 + icon.Length).Trim()).ToArray();
        // At 30 seconds the icon is hidden, at 61 it is up but takes no tap itself, at 123 it has
        // gone again.
        Assert.Equal(new[] { "is not shown", "takes no tap", "is not shown" }, taps);
    }

    [Fact]
    public void ATouchWhileTheDropsPopupIsOpenLeavesItToTakeTheDropAway()
    {
        // A drop is tapped at 35 seconds; a ground touch while its popup is open must print only
        // the drop's 300, and after the ad the drop is gone.
        var game = new GameRun().Play($"wait 35;tap {M}HBDropPos/pos0/HB/HBDrop;touch 500 500;show {W}txtCoin;wait 1.1;tap {W}btnAD;wait 2.5;tap {M}HBDropPos/pos0/HB/HBDrop");
        Assert.Equal("300", game.Shown("imgBG/txtCoin").Single());
        Assert.Contains("tap: " + M + "HBDropPos/pos0/HB/HBDrop is not shown", game.Err);
    }

    /// <summary>
    /// Only the type varies: value 400 for a plain claim, videovalue 2000 by video, doublevalue 5.
    /// </summary>
    static HBConfig Config(int type) => new HBConfig { configId = "hb4", value = 400, videovalue = 2000, sourceId = 4, type = type, doublevalue = 5 };
    static Transform Child(Component window, string path) => Util.GetChildControl<Transform>(window.gameObject, path);
    static string Text(Component window, string path) => Util.GetChildControl<Text>(window.gameObject, path).text;
    static bool Shown(Component window, string path) => Child(window, path).gameObject.activeSelf;
    /// <summary>
    /// Runs the button's onClick listeners directly, as a tap would.
    /// </summary>
    static void Tap(Transform button) => button.GetComponent<Button>().onClick.Invoke();

    /// <summary>
    /// New save, SDK manager started, then 0.1 seconds, 3 steps, of frames.
    /// </summary>
    static void Fresh()
    {
        InProcess.FreshSave();
        Singleton<HBSDKMgr>.Instance.Init();
        InProcess.Frames(0.1f);
    }

    /// <summary>
    /// Type 1 has an ad button with its icon and a close button; type 2 a plain claim of 400 with
    /// neither; type 3 an ad button and a collect button but no close.
    /// </summary>
    [Theory]
    [InlineData(1, "2,000", "领取2,000", true, true, false)]
    [InlineData(2, "400", "直接领取", false, false, false)]
    [InlineData(3, "2,000", "领取2,000", true, false, true)]
    public void ThePopupShowsTheButtonsOfItsType(int type, string coin, string adText, bool adIcon, bool close, bool collect)
    {
        Fresh();
        HBRewardWindow window = BaseWindowWrapper<HBRewardWindow>.Instance;
        window.ShowWindow(Config(type));
        Assert.True(window.gameObject.activeSelf);
        Assert.Equal(new[] { coin, adText }, new[] { Text(window, "imgBG/txtCoin"), Text(window, "imgBG/btnAD/txtTip") });
        Assert.Equal(new[] { adIcon, close, collect }, new[] { Shown(window, "imgBG/btnAD/imgAD"), Shown(window, "imgBG/btnClose"), Shown(window, "imgBG/btnCollect") });
        Assert.Equal((type == 2 ? "<color='#2FDC7E'>领取" : "<color='#2FDC7E'>5倍领取") + "</color>后可兑换0.2元", Text(window, "imgBG/layout/HBMoney/txtTip"));
        if (collect) Assert.Equal("直接领取", Text(window, "imgBG/btnCollect/txtTip"));
        // 1.1 seconds later btnClose must be up for every type but 3.
        InProcess.Frames(1.1f);
        Assert.Equal(type != 3, Shown(window, "imgBG/btnClose"));
        Singleton<WindowMgr>.Instance.CloseWindow<HBRewardWindow>();
    }

    [Fact]
    public void AClaimCreditsWhatItsPathSaysAndOnlyASuccessReachesTheOwner()
    {
        Fresh();
        var flown = new List<int>();
        var results = new List<bool>();
        // flown records objs[1] of each SetFlyHBTarget message; the asserts match them to
        // videovalue and value.
        BroadcastCallBack onFly = objs => flown.Add((int)objs[1]);
        Send.RegisterMsg(SendType.SetFlyHBTarget, onFly);
        HBRewardWindow window = BaseWindowWrapper<HBRewardWindow>.Instance;
        HBMgr hb = SingletonMonoBehavior<HBMgr>.Instance;

        // 类型 0：不开弹窗，看完广告直接领 videovalue
        hb.ShowWindow(Config(0), results.Add);
        // Type 0 opens no popup; after the ad time it must credit videovalue, 2000.
        Assert.False(window.gameObject.activeSelf);
        InProcess.Frames(HBSdkNative.AdSeconds + 0.1f);
        // 类型 3 直接领取：不看广告，领 value
        hb.ShowWindow(Config(3), results.Add);
        // Collect on type 3 credits value, 400, with no ad, so the beans reach 2000 + 400 = 2400.
        Tap(Child(window, "imgBG/btnCollect"));
        InProcess.Frames(0.1f);
        Assert.False(window.gameObject.activeSelf);
        Assert.Equal(new[] { 2000, 400 }, flown);
        Assert.Equal(2400, Singleton<HBSDKMgr>.Instance.GetBeansAmount());
        // 关闭：结果为 false
        hb.ShowWindow(Config(1), results.Add);
        // Close must report false, making results true, true, false.
        Tap(Child(window, "imgBG/btnClose"));
        Assert.False(window.gameObject.activeSelf);
        Assert.Equal(new[] { true, true, false }, results);
        // 领取失败：弹窗留着，什么都没记上
        hb.ShowWindow(new HBConfig { configId = "hb9", value = 1, type = 2 }, results.Add);
        // The test expects the claim of hb9 to fail: the popup stays, no result is added and the
        // beans stay at 2400.
        Tap(Child(window, "imgBG/btnAD"));
        InProcess.Frames(1.1f);
        Send.UnregisterMsg(SendType.SetFlyHBTarget, onFly);
        Assert.True(window.gameObject.activeSelf);
        Assert.Equal(3, results.Count);
        Assert.Equal(2400, Singleton<HBSDKMgr>.Instance.GetBeansAmount());
        Singleton<WindowMgr>.Instance.CloseWindow<HBRewardWindow>();
    }

    [Fact]
    public void AClaimedBubbleHidesAndSendsHideFlyWhichTimesTheNextOne()
    {
        Fresh();
        var bubble = new GameObject("FlyRewardProxy").AddComponent<FlyRewardProxy>();
        int hidden = 0;
        BroadcastCallBack onHide = objs => hidden++;
        Send.RegisterMsg(SendType.HideFly, onHide);
        // The bubble starts; a second ShowFly comes 2.5 seconds later while it is out, and 60.5
        // seconds after that it is tapped and claimed with Collect.
        Send.SendMsg(SendType.ShowFly);
        InProcess.Frames(2.5f);
        // 游荡中再来一次 ShowFly，再在它飞走的路上点它
        Send.SendMsg(SendType.ShowFly);
        InProcess.Frames(60.5f);
        Tap(Child(bubble, "bg"));
        Tap(Child(BaseWindowWrapper<HBRewardWindow>.Instance, "imgBG/btnCollect"));
        InProcess.Frames(0.1f);
        // The claim must hide bg and send HideFly once.
        Assert.Equal((false, 1), (Shown(bubble, "bg"), hidden));
        // For the next ten seconds bg must stay where it was and no further HideFly come.
        Vector3 pos = Child(bubble, "bg").position;
        InProcess.Frames(10);
        Send.UnregisterMsg(SendType.HideFly, onHide);
        Assert.Equal((pos, 1), (Child(bubble, "bg").position, hidden));
        UnityEngine.Object.Destroy(bubble.gameObject);
    }

    [Fact]
    public void ATakenDropStopsSwaying()
    {
        Fresh();
        // A type-2 drop is placed, dropped and left to sway for 5 seconds; after Reclaim its
        // angles must not change for 3 seconds.
        var drop = new GameObject("HBDrop").AddComponent<HBDropProxy>();
        drop.Init(Config(2));
        drop.SetPos();
        drop.Drop();
        InProcess.Frames(5);
        drop.Reclaim();
        Vector3 angles = drop.transform.localEulerAngles;
        InProcess.Frames(3);
        Assert.Equal(angles, drop.transform.localEulerAngles);
        UnityEngine.Object.Destroy(drop.gameObject);
    }

    [Fact]
    public void TheRedeemWindowPicksTheFirstOptionLeftAndAsksForTheEarlierNewerOnesFirst()
    {
        Fresh();
        // Zeroing the first option's count makes option 1 the first with some left, which the
        // window must pick.
        HBSdkNative.Server.options[0].residue = 0;
        Singleton<WindowMgr>.Instance.OpenWindow<HBRedeemWindow>();
        HBRedeemWindow window = BaseWindowWrapper<HBRedeemWindow>.Instance;
        // Option i is child i + 1 of its buttons row; child 0 is skipped.
        Transform Option(string panel, int i) => Child(window, "imgBG/Scroll/layout/Redeem/" + panel + "/buttons").GetChild(i + 1);
        bool Picked(string panel, int i) => Option(panel, i).Find("imgSelect").gameObject.activeSelf;

        Assert.True(Picked("Quick", 1));
        // The redeem button's count shows 5000 for the picked 0.5 option.
        Assert.Equal("5000", Text(window, "imgBG/btnRedeem/layout/FB/txtCount"));
        Assert.True(Option("Quick", 0).Find("imgMask").gameObject.activeSelf);
        // Tapping the used-up option, then option 2, must leave option 1 picked, with a tip to
        // withdraw 0.5 first.
        Tap(Option("Quick", 0));
        Tap(Option("Quick", 2));
        Assert.True(Picked("Quick", 1));
        Assert.Equal("请先提现0.5元", Text(BaseWindowWrapper<MsgTipWindow>.Instance, "imgBG/txtTitle"));

        // btnNotLimit picks the first Money option; tapping Money 1 moves the mark there and hides
        // the FB count.
        Tap(Child(window, "imgBG/Scroll/layout/TypeBtn/layout/btnNotLimit"));
        Assert.True(Picked("Money", 0));
        Tap(Option("Money", 1));
        Assert.Equal(new[] { false, true }, new[] { Picked("Money", 0), Picked("Money", 1) });
        Assert.False(Shown(window, "imgBG/btnRedeem/layout/FB"));
        window.OnCloseClick();

        // 服务器的档位变少：空出的按钮不再被选中
        HBSdkNative.Server.options.RemoveAll(o => o.id != 1);
        Singleton<WindowMgr>.Instance.OpenWindow<HBRedeemWindow>();
        Tap(Child(window, "imgBG/Scroll/layout/TypeBtn/layout/btnNewer"));
        Assert.DoesNotContain(new[] { 0, 1, 2 }, i => Picked("Quick", i));
        window.OnCloseClick();
    }

    [Fact]
    public void AWithdrawNeedsAKnownOptionABindingACountLeftAndEnoughBeans()
    {
        Fresh();
        HBSDKMgr sdk = Singleton<HBSDKMgr>.Instance;
        var results = new List<HBWithDrawResult>();
        BroadcastCallBack onResult = objs => results.Add((HBWithDrawResult)objs[0]);
        Send.RegisterMsg(SendType.HBWithDraw, onResult);
        // 6000 beans; then option 9, which is unknown, option 2 before binding, a bind, option 2
        // twice and option 3.
        HBSdkNative.Server.beans = 6000;
        sdk.WithDraw(9);
        sdk.WithDraw(2);
        sdk.WXBind();
        InProcess.Frames(0.1f);
        sdk.WithDraw(2);
        sdk.WithDraw(2);
        sdk.WithDraw(3);
        InProcess.Frames(0.1f);
        Send.UnregisterMsg(SendType.HBWithDraw, onResult);

        // The success of 0.5 costs 5000, leaving 1000, so a shortfall of 9000 means option 3 needs
        // 10000.
        Assert.Equal(new[] { "1 没有该提现档位", "2 请先绑定账号", "0 提现0.5元成功", "3 该档位次数已用完", "4 珠宝不足，还差9000" },
            results.Select(r => r.code + " " + r.msg));
        // Both counts read 1000, 6000 less 5000, and option 2 has no count left.
        Assert.Equal(new[] { 1000, 1000, 0 }, new[] { sdk.curHBCount, sdk.curFBCount, sdk.withDrawList.Find(c => c.id == 2).residue });
        // One record, amount 0.5 with status 1 and its message.
        Assert.Equal("0.5 1 已到账", string.Join(";", sdk.recordList.Select(r => r.amount + " " + r.status + " " + r.msg)));
    }

    [Fact]
    public void TheCallbackHandsEachKnownActionOnAndLogsTheUnknownOrEmptyOnes()
    {
        Fresh();
        HBSDKMgr sdk = Singleton<HBSDKMgr>.Instance;
        var callback = GameObject.Find("XSSdkCallback").GetComponent<XSSdkCallback>();
        var sent = new List<string>();
        BroadcastCallBack onGet = objs => sent.Add("GetHB " + objs[0]), onBind = objs => sent.Add("WXBind " + ((WXBindInfo)objs[0]).msg);
        Send.RegisterMsg(SendType.GetHB, onGet);
        Send.RegisterMsg(SendType.WXBindMsg, onBind);
        // Console.Error goes to a StringWriter so the callback's error lines can be read, and is
        // put back in finally even if a call or assert inside throws.
        TextWriter err = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        try
        {
            // The JSON uses single quotes; beans_add_sync sets the count to userAmount, 105, with
            // no GetHB, while level_reward sets 155 and sends GetHB with 50.
            callback.callback("{'action':'beans_add_sync','jsonData':{'addAmount':5,'userAmount':105}}");
            Assert.Equal(105, sdk.curHBCount);
            callback.callback("{'action':'level_reward','jsonData':{'addAmount':50,'userAmount':155}}");
            callback.callback("{'action':'wxbind','jsonData':{'code':0,'msg':'ok'}}");
            callback.callback("{'action':'toast','jsonData':{'msg':'hi'}}");
            // An unknown action and a beans_add_sync without jsonData each log one error line and
            // leave the count at 155.
            callback.callback("{'action':'nope','jsonData':{'addAmount':1,'userAmount':1}}");
            callback.callback("{'action':'beans_add_sync'}");
        }
        finally
        {
            Console.SetError(err);
            Send.UnregisterMsg(SendType.GetHB, onGet);
            Send.UnregisterMsg(SendType.WXBindMsg, onBind);
        }
        Assert.Equal(155, sdk.curHBCount);
        Assert.Equal(new[] { "GetHB 50", "WXBind ok" }, sent);
        // The toast action shows its msg in MsgTipWindow and leaves the window open.
        Assert.Equal("hi", Text(BaseWindowWrapper<MsgTipWindow>.Instance, "imgBG/txtTitle"));
        Assert.True(BaseWindowWrapper<MsgTipWindow>.Instance.gameObject.activeSelf);
        Assert.Equal(new[] { "Error: 【Callback】action :nope not implemented", "Error: 【Callback】action beans_add_sync jsonData error" },
            log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.TrimEnd('\r')));
    }
}
