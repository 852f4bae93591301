/*
 * Checks the ant game's boosts: double-reward offers, squad and super ants, the VIP ant and free
 * cash. BoostTests drives the example in a child process through GameRun, scripting waits, shows,
 * taps, touches and events. It then compares what each show printed and what went to standard
 * error. BoostRuleTests calls the same classes in-process: each test starts with
 * InProcess.FreshSave, moves time with InProcess.Frames at 30 steps a second, and talks to the
 * game through Send messages and singletons. The singletons outlive a test, so every listener a
 * test registers is unregistered before it ends.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BoostTests
{
    /// <summary>
    /// Every scripted path below starts from the main window's root; Offer is the DoubleRewardProxy
    /// object under it.
    /// </summary>
    const string Root = "UIRootTwoD/MainWindow/Root/";
    const string Offer = Root + "DoubleRewardProxy";

    /// <summary>
    /// Takes the text before " / ", so "8 / 10" gives 8; a text without that separator must be a
    /// whole number itself, or int.Parse throws.
    /// </summary>
    static int Pieces(string count) => int.Parse(count.Split(" / ")[0]);

    [Fact]
    public void DoubleCashDoublesEachDeliveryWhileItRunsAndATouchRedPacketFollowsTheAd()
    {
        // Waits 31 seconds, reads the offer, taps its panel and reads pieces and cash three
        // seconds later; then taps the red packet on the modal canvas, waits 58 seconds and reads
        // both again, and reads them a third time 48 seconds after that.
        var game = new GameRun().Play("wait 31;show " + Offer + ";tap " + Offer + "/panel;wait 3;show " + Root + "ItemsPanel;show " + Root + "CashPanel;"
            + "tap UIRootTwoD/modalCanvas/HB/HBTouch/et;show UIRootTwoD/HBRewardWindow;wait 58;show " + Root + "ItemsPanel;show " + Root + "CashPanel;show " + Offer + ";"
            + "wait 48;show " + Offer + ";show " + Root + "ItemsPanel;show " + Root + "CashPanel");
        // Only the first txtMul line is kept, which must be x2; exactly two txtDesc lines must
        // follow, both Double Cash.
        Assert.Equal(new[] { "x2", "Double Cash", "Double Cash" }, game.Shown("txtMul").Take(1).Concat(game.Shown("txtDesc")));
        Assert.NotEmpty(game.Shown("HBRewardWindow/imgBG/txtCoin"));
        // One reading per show of the items and cash panels, three in all, in script order.
        List<int> pieces = game.Shown("txtCount").Select(Pieces).ToList();
        List<double> cash = game.Shown("txtCash").Select(GameRun.Number).ToList();
        // The counts must rise by at least three over the boosted stretch and at least two after
        // it, so the cash comparisons below have pieces to check; the message lists the counts.
        Assert.True(pieces[1] - pieces[0] >= 3 && pieces[2] - pieces[1] >= 2, string.Join(",", pieces));
        // While Double Cash runs each piece pays 100, so four more pieces must add exactly 400
        // cash; after it ends each pays 50, so two pieces add 100.
        Assert.Equal(100 * (pieces[1] - pieces[0]), cash[1] - cash[0]);
        Assert.Equal(50 * (pieces[2] - pieces[1]), cash[2] - cash[1]);
    }

    [Fact]
    public void OffersComeInTurnAndTheSquadHarvestsAndGoesHome()
    {
        // Reads the offer at 31, 46, 76 and 121 seconds, reads the item count, taps the offer and
        // reads the count and the offer again 23 seconds later.
        var game = new GameRun().Play("wait 31;show " + Offer + ";wait 15;show " + Offer + ";wait 30;show " + Offer + ";wait 45;show " + Offer + ";show " + Root + "ItemsPanel;"
            + "tap " + Offer + "/panel;wait 23;show " + Root + "ItemsPanel;show " + Offer);
        // The offers must come in this order, and the last multiplier text read must be +12.
        Assert.Equal(new[] { "Double Cash", "Double Speed", "Ant Squad" }, game.Shown("txtDesc"));
        Assert.Equal("+12", game.Shown("txtMul").Last());
        // The count must go from 8 of 10 to the full 10 within the 23 seconds after the tap.
        Assert.Equal(new[] { "8 / 10", "10 / 10" }, game.Shown("txtCount"));
    }

    [Fact]
    public void SuperAntsComeOutAfterTheAdAndNotOnClose()
    {
        // At 91 seconds the super-ant panel is tapped and its window closed with btnClose; ten
        // seconds on, the panel is tapped again and btnCollect used; 55 seconds after that the
        // panel is tapped once more.
        var game = new GameRun().Play("wait 91;tap " + Root + "SuperAntPanel/panel;show UIRootTwoD/SuperAntWindow;tap UIRootTwoD/SuperAntWindow/BG/btnClose;wait 10;show " + Root + "ItemsPanel;"
            + "tap " + Root + "SuperAntPanel/panel;tap UIRootTwoD/SuperAntWindow/BG/btnCollect;wait 20;show " + Root + "ItemsPanel;wait 35;tap " + Root + "SuperAntPanel/panel");
        // Title and reward text are taken from their first printing only.
        Assert.Equal(new[] { "Super Ant", "+3" }, new[] { game.Shown("txtTitle")[0], game.Shown("BG/txtReward")[0] });
        // Ten seconds after the close the count is still 6 of 10, while twenty seconds after
        // collecting it is full.
        Assert.Equal(new[] { "6 / 10", "10 / 10" }, game.Shown("txtCount"));
        // By the last tap the panel has gone; the game reports that on standard error and the run
        // must still exit with code 0.
        Assert.Contains("SuperAntPanel/panel is not shown", game.Err);
    }

    [Fact]
    public void TheVipAntGivesFreeCashForAnAdAndLeaves()
    {
        // The event command sends WalkComplete to the VIP ant's object, as the end of its walk
        // would.
        const string vip = "event VipAntCtrl/AntVIP Variant WalkComplete";
        const string window = "UIRootTwoD/FreeCashWindow";
        // Three rounds: the first touch is followed by Collect, the second by Close, and the third
        // comes 61 seconds after the ant arrived.
        var game = new GameRun().Play("wait 61;" + vip + ";touch 97 849;show " + window + ";show " + Root + "CashPanel;tap " + window + "/BG/btnCollect;wait 3;show " + Root + "CashPanel;"
            + vip + ";wait 61;" + vip + ";touch 97 849;show " + Root + "CashPanel;tap " + window + "/BG/btnClose;show " + Root + "CashPanel;"
            + vip + ";wait 61;" + vip + ";wait 61;touch 97 849;show " + window);
        Assert.Equal(new[] { "Free Cash", "150" }, new[] { game.Shown("FreeCashWindow/BG/txtTitle").Single(), game.Shown("FreeCashWindow/BG/txtReward").Single() });
        // No tap in the whole run may hit a hidden object, so each window was open when its button
        // was tapped.
        Assert.DoesNotContain("not shown", game.Err);
        List<double> cash = game.Shown("txtCash").Select(GameRun.Number).ToList();
        // Collecting must add exactly 150 cash, the reward text read above; closing, between the
        // third and fourth readings, must add nothing.
        Assert.Equal(150, cash[1] - cash[0]);
        Assert.Equal(cash[2], cash[3]);
    }
}

public class BoostRuleTests
{
    /// <summary>
    /// Each call points the save at a new folder and builds a new AntGroup with new AntData for the
    /// world.
    /// </summary>
    static AntGroup Group(int worldID)
    {
        InProcess.FreshSave();
        var group = new AntGroup(worldID);
        group.SetData(new AntData(worldID));
        return group;
    }

    [Fact]
    public void EachDoubleTypeSetsItsBoostUntilTheProgressReachesOne()
    {
        var group = Group(1001);
        var speedMsgs = new List<string>();
        // Records each AntDoubleSpeed message as its first two arguments joined by a slash, for
        // example True/False.
        BroadcastCallBack onSpeed = objs => speedMsgs.Add(objs[0] + "/" + objs[1]);
        Send.RegisterMsg(SendType.AntDoubleSpeed, onSpeed);
        var ant = new AntInfo { m_state = AntState.Walk };
        ant.SetGroup(group);

        // A progress below one turns a boost on and a progress of one turns it off, as the asserts
        // below expect for each type.
        group.SetDoubleType(DoubleRewardType.Cash, 0.5f);
        double gold = Singleton<CurrencyMgr>.Instance.Gold;
        // With double cash on, one AddCash must add exactly 100 gold.
        ant.AddCash();
        Assert.Equal(gold + 100, Singleton<CurrencyMgr>.Instance.Gold);
        group.SetDoubleType(DoubleRewardType.Cash, 1f);
        Assert.False(group.doubleCash);

        group.SetDoubleType(DoubleRewardType.Speed, 0.5f);
        // Setting Speed a second time while it runs must send no new message, so speedMsgs ends
        // with just the start and the end.
        group.SetDoubleType(DoubleRewardType.Speed, 0.6f);
        // A walking ant's speed is 1.5 while the speed boost runs and 1 once it ends.
        Assert.Equal(1.5f, ant.GetSpeed());
        group.SetDoubleType(DoubleRewardType.Speed, 1f);
        Send.UnregisterMsg(SendType.AntDoubleSpeed, onSpeed);
        Assert.Equal(new[] { "True/False", "False/False" }, speedMsgs);
        Assert.Equal(1f, ant.GetSpeed());

        // For the Ant type the test only checks startSquadAnt; the squad's trip is tested next.
        group.SetDoubleType(DoubleRewardType.Ant, 0.5f);
        Assert.True(group.startSquadAnt);
    }

    [Fact]
    public void ASquadAntMakesOneTripAndGoesHome()
    {
        // World 1003 at level 0, with no pieces and the hand reset, so the squad has something to
        // fetch.
        var group = Group(1003);
        ItemsInfo items = InProcess.Items(1003);
        items.ItemLv = 0;
        items.CurItemsCount = 0;
        items.ResetHand();
        var squad = new SquadAntInfo();
        squad.Init(AntType.Squad, 1);
        squad.SetGroup(group);
        squad.StartSeek();
        var states = new List<AntState> { squad.m_state };
        // 20 seconds, 600 steps; a state is added only when it differs from the last one recorded,
        // so the list holds each change once.
        InProcess.Frames(20, () => { squad.m_Update(); if (states.Last() != squad.m_state) states.Add(squad.m_state); });
        // One full trip: out, loading, back, into the hole and out, a last walk, then idle;
        // exactly one piece is delivered.
        Assert.Equal(new[] { AntState.Walk, AntState.Loading, AntState.Back, AntState.IntoHole, AntState.OutHole, AntState.Walk, AntState.Idle }, states);
        Assert.Equal(1, items.CurItemsCount);

        // With the item at its top level, StartSeek must leave the squad idle at once.
        items.ItemLv = items.maxLv;
        squad.StartSeek();
        Assert.Equal(AntState.Idle, squad.m_state);
    }

    [Fact]
    public void HulkCarriesThreeTimesAndFlashRunsFiveTimesAsFast()
    {
        var group = Group(1003);
        ItemsInfo items = InProcess.Items(1003);
        items.ItemLv = 0;
        items.ResetHand();
        // Builds a super ant of the type, calls SeekItems four times, then sets it walking; the
        // asserts read its load and speed in that state.
        SuperAntInfo Ant(AntType type)
        {
            var ant = new SuperAntInfo();
            ant.Init(type, 1);
            ant.SetGroup(group);
            for (int i = 0; i < 4; i++) ant.SeekItems();
            ant.m_state = AntState.Walk;
            return ant;
        }
        SuperAntInfo hulk = Ant(AntType.Hulk), flash = Ant(AntType.Flash);
        // Hulk carries three pieces and Flash one; Flash moves at 5 and Hulk at 1.
        Assert.Equal(new[] { 3, 1 }, new[] { hulk.GetPieceCount(), flash.GetPieceCount() });
        Assert.Equal(new[] { 1f, 5f }, new[] { hulk.GetSpeed(), flash.GetSpeed() });
    }

    [Fact]
    public void SuperAntsWorkTheirTimeThroughTheNextItemAndLeaveNoObject()
    {
        // Runs the whole super-ant flow on the current world, starting at level 0 with nine
        // pieces.
        InProcess.FreshSave();
        Singleton<WorldMgr>.Instance.Init();
        int world = Singleton<WorldMgr>.Instance.curWorldID;
        ItemsInfo items = InProcess.Items(world);
        if (Singleton<AntMgr>.Instance.GetAntGroup(world) == null) Singleton<AntMgr>.Instance.Init();
        items.ItemLv = 0;
        items.CurItemsCount = 9;
        items.ResetHand();
        // last keeps the newest SuperAntMsg for each value of objs[1], so its count is the number
        // of distinct ants heard from.
        var last = new Dictionary<int, object[]>();
        BroadcastCallBack onMsg = objs => last[(int)objs[1]] = objs;
        Send.RegisterMsg(SendType.SuperAntMsg, onMsg);
        Singleton<SuperAntMgr>.Instance.Init();
        SingletonMonoBehavior<SuperAntCtrl>.Instance.Init();
        Singleton<SuperAntMgr>.Instance.curUseType = AntType.Flash;
        Send.SendMsg(SendType.UseSuperAnt);

        // After 20 seconds three ants must have reported, each with type Flash and true at
        // objs[7].
        InProcess.Frames(20, Singleton<SuperAntMgr>.Instance.Update);
        Assert.Equal(3, last.Count);
        Assert.All(last.Values, objs => Assert.Equal(new object[] { AntType.Flash, true }, new[] { objs[0], objs[7] }));
        // Closes the CashRewardWindow by its own button; 20 seconds later the item must be at
        // level 1 with pieces brought in.
        Util.GetChildControl<Button>(BaseWindowWrapper<CashRewardWindow>.Instance.gameObject, "BG/btnClose").onClick.Invoke();
        InProcess.Frames(20, Singleton<SuperAntMgr>.Instance.Update);
        Assert.True(items.ItemLv == 1 && items.CurItemsCount > 0, items.CurItemsCount.ToString());
        // CheatComplete and 25 seconds let the ants' time run out; the map is then cleared, so the
        // last 5 seconds must bring no message.
        items.CheatComplete();
        InProcess.Frames(25, Singleton<SuperAntMgr>.Instance.Update);
        last.Clear();
        InProcess.Frames(5, Singleton<SuperAntMgr>.Instance.Update);
        Send.UnregisterMsg(SendType.SuperAntMsg, onMsg);
        Assert.Empty(last);
        // No child of SuperAntCtrl may still be active when the run ends.
        Assert.DoesNotContain(SingletonMonoBehavior<SuperAntCtrl>.Instance.transform.Cast<Transform>(), t => t.gameObject.activeSelf);
        BaseWindowWrapper<CashRewardWindow>.Instance.DoClose();
    }

    [Fact]
    public void TheOfferPanelKeepsToTheTypeItShowsAndHearsNothingOnceDestroyed()
    {
        InProcess.FreshSave();
        Singleton<HBSDKMgr>.Instance.Init();
        Singleton<DoubleRewardMgr>.Instance.Init();
        var proxy = new GameObject("DoubleRewardProxy").AddComponent<DoubleRewardProxy>();
        // The proxy offers Cash and then Speed.
        proxy.typeList = new List<DoubleRewardType> { DoubleRewardType.Cash, DoubleRewardType.Speed };
        // Cash is announced at progress 0, Speed at 0.5 half a second later, both before the
        // click; the click must start Cash, the type the panel showed first.
        Send.SendMsg(SendType.ShowDoubleReward, DoubleRewardType.Cash, true, 0f);
        InProcess.Frames(0.5f);
        Send.SendMsg(SendType.ShowDoubleReward, DoubleRewardType.Speed, true, 0.5f);
        proxy.OnClick();
        // Waits the ad's length plus a tenth of a second; then only Cash runs.
        InProcess.Frames(HBSdk.HBSdkNative.AdSeconds + 0.1f);
        Assert.Equal(new[] { true, false }, new[] { DoubleRewardType.Cash, DoubleRewardType.Speed }.Select(t => Singleton<DoubleRewardMgr>.Instance.GetInfo(t).isRunning));

        // Once the proxy's object is destroyed, a ShowDoubleReward with false must not reach it,
        // so its panel stays active.
        UnityEngine.Object.Destroy(proxy.gameObject);
        Send.SendMsg(SendType.ShowDoubleReward, DoubleRewardType.Cash, false, 1f);
        InProcess.Frames(0.5f);
        Assert.True(proxy.panel.gameObject.activeSelf);
    }

    [Fact]
    public void TheSuperAntPanelShownAgainHasItsWholeTime()
    {
        // The panel is shown, clicked after ten seconds, its window answered with true and closed,
        // then shown again a second later.
        InProcess.FreshSave();
        var panel = new GameObject("SuperAntPanel").AddComponent<SuperAntPanel>();
        Singleton<SuperAntMgr>.Instance.curUseType = AntType.Flash;
        Send.SendMsg(SendType.ShowSuperAntPanel);
        InProcess.Frames(10);
        panel.OnClick();
        BaseWindowWrapper<SuperAntWindow>.Instance.callback(true);
        Singleton<WindowMgr>.Instance.CloseWindow<SuperAntWindow>();
        InProcess.Frames(1);
        Send.SendMsg(SendType.ShowSuperAntPanel);
        // 25 seconds on the panel must still be up, so the second showing has its full time, not
        // what was left of the first.
        InProcess.Frames(25);
        Assert.True(panel.panel.gameObject.activeSelf);
        UnityEngine.Object.Destroy(panel.gameObject);
    }

    [Fact]
    public void SuperAntWindowStaysShutForNoneAndSquad()
    {
        InProcess.FreshSave();
        var window = BaseWindowWrapper<SuperAntWindow>.Instance;
        // OpenWindow must open the window only for Flash; for None and Squad it stays shut.
        foreach (AntType type in new[] { AntType.None, AntType.Squad, AntType.Flash })
        {
            Singleton<SuperAntMgr>.Instance.curUseType = type;
            window.OpenWindow(RewardWinType.SuperAnt, null);
            Assert.Equal(type == AntType.Flash, window.gameObject.activeSelf);
        }
        Singleton<WindowMgr>.Instance.CloseWindow<SuperAntWindow>();
    }

    [Fact]
    public void TheVipAntWalksInWaitsAndLeaves()
    {
        InProcess.FreshSave();
        var vip = SingletonMonoBehavior<VipAntCtrl>.Instance;
        // After 61 seconds the VIP ant is out: state Idle, Displayed set, collider off.
        InProcess.Frames(61);
        GameObject ant = GameObject.Find("AntVIP Variant");
        BoxCollider collider = ant.transform.Find("Collider").GetComponent<BoxCollider>();
        Assert.Equal(VIPAntState.Idle, vip.state);
        Assert.True(ant.GetComponent<Animator>().GetBool("Displayed"));
        Assert.False(collider.enabled);

        // WalkComplete while idle shows it and enables the collider; 61 seconds later it hides,
        // with the collider off and Displayed cleared.
        ant.SendMessage("WalkComplete");
        Assert.Equal(VIPAntState.Show, vip.state);
        Assert.True(collider.enabled);
        InProcess.Frames(61);
        Assert.Equal(VIPAntState.Hide, vip.state);
        Assert.False(collider.enabled || ant.GetComponent<Animator>().GetBool("Displayed"));

        // WalkComplete while hidden ends the round: Idle again with the ant object inactive.
        ant.SendMessage("WalkComplete");
        Assert.Equal(VIPAntState.Idle, vip.state);
        Assert.False(ant.activeSelf);

        // The next round is answered with CallBack(true), which must hide the ant with RewardedSaw
        // set.
        InProcess.Frames(61);
        ant.SendMessage("WalkComplete");
        vip.CallBack(true);
        Assert.Equal(VIPAntState.Hide, vip.state);
        Assert.True(ant.GetComponent<Animator>().GetBool("RewardedSaw"));
    }

    [Fact]
    public void FreeCashGivesNothingOnClose()
    {
        InProcess.FreshSave();
        var window = BaseWindowWrapper<FreeCashWindow>.Instance;
        var results = new List<bool>();
        // results collects each value the window passes to its callback.
        window.callback = results.Add;
        window.reward = 100;
        Singleton<CurrencyMgr>.Instance.Gold = 0;
        // Collect(1) must add no gold and report false; Collect(3) must add the 100 reward and
        // report true.
        window.Collect(1);
        Assert.Equal(0, Singleton<CurrencyMgr>.Instance.Gold);
        window.Collect(3);
        Assert.Equal(100, Singleton<CurrencyMgr>.Instance.Gold);
        Assert.Equal(new[] { false, true }, results);
    }
}
