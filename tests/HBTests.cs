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
    const string W = "UIRootTwoD/HBRewardWindow/imgBG/", M = "UIRootTwoD/MainWindow/Root/", R = "UIRootTwoD/HBRedeemWindow/imgBG/";
    const string Quick = R + "Scroll/layout/Redeem/Quick/buttons/go(Clone)";

    [Fact]
    public void RedPacketsFromTapsTheTimerTheBubbleAndTheDropFlyToTheBeansAndAreRedeemed()
    {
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
        Assert.Equal(new[] { "0.3元", "0.5元", "1元" }, new[] { "[0]", "[1]", "[2]" }.Select(i => game.Shown("Quick/buttons/go(Clone)" + i + "/txtMoney")[0]));
        Assert.Equal(new[] { "剩余2次", "剩余1次" }, game.Shown("Quick/buttons/go(Clone)[0]/imgTip/txtTip"));
        Assert.Equal(new[] { "请先提现0.3元", "请先绑定微信", "提现0.3元成功", "珠宝不足，还差1980" },
            game.Shown("MsgTipWindow/imgBG/txtTitle").Skip(2));
        Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d$", game.Shown("view(Clone)/txtDate")[0]);
        Assert.Equal(new[] { "0.3元", "新人提现到微信零钱", "已到账" },
            new[] { game.Shown("view(Clone)/txtMoney")[0], game.Shown("view(Clone)/txtDesc")[0], game.Shown("view(Clone)/imgState/txtState")[0] });
        Assert.Equal(new[] { "5元", "10元" }, game.Shown("Money/buttons/go(Clone)[0]/txtMoney").Concat(game.Shown("Money/buttons/go(Clone)[1]/txtMoney")));

        // 重启后服务器的珠宝和档位次数都还在
        game.Play($"wait 0.1;show {M}HBPanel;tap {M}HBPanel/Button;show {Quick}[0]");
        Assert.Equal("1,020", game.Shown("HBPanel/txtGold")[0]);
        Assert.Equal("剩余1次", game.Shown("imgTip/txtTip")[0]);
    }
}
