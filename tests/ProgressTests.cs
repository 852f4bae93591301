/*
 * Plays scripted sessions through GameRun and checks the on-screen effects of upgrades, the worker
 * cap, trip rates, the cheat window, world unlocking and the offline reward. ProgressRuleTests
 * checks the same rules by calling the game classes directly after InProcess.FreshSave. Scripts
 * are semicolon-separated show, tap, touch and wait commands built from the Root and Buttons path
 * constants. Shown gives the values of paths ending in the given text, in show order, for the last
 * Play. The light haptic count is used as the number of deliveries.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

public class ProgressTests
{
    const string Root = "UIRootTwoD/MainWindow/Root/";
    const string Buttons = Root + "UpgradePanel/Buttons";
    /// <summary>
    /// Five taps on the cash panel background open the cheat window, whose buttons the scripts tap
    /// next.
    /// </summary>
    const string Cheat = "tap " + Root + "CashPanel/BG;tap " + Root + "CashPanel/BG;tap " + Root + "CashPanel/BG;tap " + Root + "CashPanel/BG;tap " + Root + "CashPanel/BG";
    /// <summary>
    /// Finishes the current item from the cheat window and waits a second, after which the scripts
    /// find the cash reward window open.
    /// </summary>
    const string CompleteItem = Cheat + ";tap UIRootTwoD/CheatWindow/BG/btnCompleteItem;wait 1";

    /// <summary>
    /// Repeat("tap X", 3) gives "tap X;tap X;tap X".
    /// </summary>
    static string Repeat(string command, int times) => string.Join(";", Enumerable.Repeat(command, times));

    [Fact]
    public void UpgradesCostTheShownPriceAndAreKept()
    {
        var game = new GameRun().Play("show " + Buttons + ";tap " + Buttons + "/Speed;" + Repeat("tap " + Buttons + "/Strength", 3) + ";show " + Root + "CashPanel;show " + Buttons);
        // Index 0 comes from the first Buttons show, before any tap.
        Assert.Equal(new[] { "100", "3,000" }, new[] { game.Shown("Speed/txtCost")[0], game.Shown("Strength/txtCost")[0] });
        // 30,000 − 100 for Speed − 3,000 − 10,000 for Strength Lv.2 and Lv.3 = 16,900. The third
        // Strength tap buys nothing because the next price is above the remaining cash, so
        // Strength stops at Lv.3.
        Assert.Equal("16,900", game.Shown("txtCash")[0]);
        Assert.Equal(new[] { "Lv.2", "Lv.3" }, new[] { game.Shown("Speed/txtLv")[1], game.Shown("Strength/txtLv")[1] });

        // A new Play must load the bought levels from the save.
        game.Play("show " + Buttons + ";wait 60;show " + Root + "ItemsPanel");
        Assert.Equal(new[] { "Lv.2", "Lv.3" }, new[] { game.Shown("Speed/txtLv")[0], game.Shown("Strength/txtLv")[0] });
        int deliveries = game.Count("Haptic: LightImpact");
        // At Strength Lv.3 each trip carries three pieces, so 3 deliveries must read "9 / 10".
        Assert.Equal(3 * deliveries + " / 10", game.Shown("txtCount")[0]);
    }

    [Fact]
    public void WorkersAddAntsUpToTheWorldsMaxAnt()
    {
        // Eleven Workers taps, but ants and level stop at 10 and the price reads MAX, so the last
        // tap buys nothing. Each Workers level gives one ant.
        var game = new GameRun().Play(Repeat("tap " + Buttons + "/Workers", 11) + ";show " + Root + "AntPanel;show " + Buttons + "/Workers;wait 30");
        Assert.Equal("10", game.Shown("txtAnt")[0]);
        Assert.Equal(new[] { "Lv.10", "MAX" }, new[] { game.Shown("Workers/txtLv")[0], game.Shown("Workers/txtCost")[0] });
        Assert.True(game.Count("Haptic: LightImpact") >= 10);
    }

    [Fact]
    public void SpeedAndScreenTapsMakeMoreTrips()
    {
        int Trips(string commands) => new GameRun().Play(commands).Count("Haptic: LightImpact");
        // One ant at starting levels makes exactly six deliveries in 100 seconds.
        int plain = Trips("wait 100");
        Assert.Equal(6, plain);
        Assert.True(Trips(Repeat("tap " + Buttons + "/Speed", 10) + ";wait 100") > plain);
        // Fifty touches two seconds apart keep the walk boost on for the whole 100 seconds; each
        // tap gives 1.5 times the speed for two seconds.
        Assert.True(Trips(Repeat("touch 540 300;wait 2", 50)) > plain);
    }

    [Fact]
    public void TheCheatWindowAddsCashCompletesTheItemAndUnlocksTheNextWorld()
    {
        // Adds cash and shows it, then completes the item and reads its reward window before
        // closing it. It then unlocks the next world and opens the world list.
        var game = new GameRun().Play(Cheat + ";tap UIRootTwoD/CheatWindow/BG/btnAddCash;show " + Root + "CashPanel;" + CompleteItem + ";show UIRootTwoD/CashRewardWindow;tap UIRootTwoD/CashRewardWindow/BG/btnClose;show " + Root + "ItemsPanel;"
            + Cheat + ";tap UIRootTwoD/CheatWindow/BG/btnUnlockNextWorld;tap " + Root + "btnWorld;show UIRootTwoD/WorldWindow");
        Assert.Equal("10bc", game.Shown("txtCash")[0]);
        Assert.Equal(new[] { "CONGRATS", "300" }, new[] { game.Shown("CashRewardWindow/BG/txtTitle")[0], game.Shown("CashRewardWindow/BG/txtReward")[0] });
        // After the first item of world 1001, the panel reads item level 1 of 2, and the next item
        // needs 15 pieces.
        Assert.Equal(new[] { "1 / 2", "0 / 15" }, new[] { game.Shown("txtLv")[0], game.Shown("txtCount")[0] });
        // One state per world entry: the current world, the unlocked second world, and the third
        // world waiting on the second.
        Assert.Equal(new[] { "Using", "Use", "Complete the last world" }, game.Shown("txtState"));
    }

    [Fact]
    public void CompletingTheWorldLetsTheNextOneBeUnlockedAndUsed()
    {
        // Entry [1] in the world list is the second world.
        const string view = "UIRootTwoD/WorldWindow/imgBG/Scroll/layout/view(Clone)[1]";
        // Closes the first reward and taps the second world before it can unlock. It then
        // completes the second item and collects it, unlocks the second world with one tap and
        // switches to it with another. It buys a Workers level there and runs 20 seconds.
        var game = new GameRun().Play(CompleteItem + ";tap UIRootTwoD/CashRewardWindow/BG/btnClose;show " + Root + "CashPanel;tap " + Root + "btnWorld;show UIRootTwoD/WorldWindow;tap " + view + ";show UIRootTwoD/WorldWindow;"
            + CompleteItem + ";tap UIRootTwoD/CashRewardWindow/BG/btnCollect;wait 3;show " + Root + "CashPanel;show " + Root + "ItemsPanel;tap " + Root + "btnWorld;show UIRootTwoD/WorldWindow;"
            + "tap " + view + ";show UIRootTwoD/WorldWindow;tap " + view + ";show " + Buttons + ";tap " + Buttons + "/Workers;wait 1;show " + Root + "ItemsPanel;show " + Root + "CashPanel;wait 20;show");
        List<string> cash = game.Shown("txtCash"), state = game.Shown("txtState");
        // States 0-2 and 3-5 match: tapping the second world before the first is complete changes
        // nothing.
        Assert.Equal(new[] { "Using", "Complete the last world", "Locked" }, state.Take(3));
        Assert.Equal(new[] { "Using", "Complete the last world", "Locked" }, state.Skip(3).Take(3));
        // 30,300 after the first 300 reward is taken once, plus the second item's 300 collected
        // three times.
        Assert.Equal(30300 + 900, GameRun.Number(cash[1]));
        Assert.Equal(new[] { "2 / 2", "15 / 15" }, new[] { game.Shown("ItemsPanel/txtLv")[0], game.Shown("txtCount")[0] });
        // States 6-8, after completion, offer Unlock. States 9-11, after the tap, show the second
        // world unlocked and the third now waiting on it.
        Assert.Equal(new[] { "Using", "Unlock", "Locked", "Using", "Use", "Complete the last world" }, state.Skip(6));
        // Switching shows world 1002's first item at 0 of 20; after 20 seconds two pieces are in.
        Assert.Equal(new[] { "0 / 2", "0 / 20", "2 / 20" }, new[] { game.Shown("ItemsPanel/txtLv")[1], game.Shown("txtCount")[1], game.Shown("txtCount")[2] });
        // World 1002 has its own prices, and the Workers Lv.2 bought there gives two ants.
        Assert.Equal(new[] { "15,000", "7,500", "450,000", "2" }, new[] { game.Shown("Speed/txtCost")[0], game.Shown("Workers/txtCost")[0], game.Shown("Strength/txtCost")[0], game.Shown("txtAnt").Last() });
        string save = File.ReadAllText(Path.Combine(game.SaveDir, "PlayerPrefs.txt"));
        // Upgrade levels are saved per world: only 1002 has a Workers entry, and it is at level 2.
        Assert.True(save.Contains("1002_Workers_Lv\t2") && !save.Contains("1001_Workers_Lv"), save);
        // The two pieces bring 10,000 together, 5,000 each, against 50 a piece in world 1001.
        Assert.Equal(10000, GameRun.Number(cash.Last()) - GameRun.Number(cash[2]));
    }

    [Fact]
    public void AfterTimeAwayTheAntsEarningsWaitForThePlayer()
    {
        var game = new GameRun().Play("wait 1");
        string prefs = Path.Combine(game.SaveDir, "PlayerPrefs.txt");
        // Moves the saved QuitTime 600 seconds back; Substring(9) skips the 9 characters of
        // "QuitTime\t".
        void Away() => File.WriteAllLines(prefs, File.ReadAllLines(prefs).Select(l => l.StartsWith("QuitTime\t") ? "QuitTime\t" + (long.Parse(l.Substring(9)) - 600) : l));
        Away();
        // Reloading after the rewind opens the Welcome back window, and closing it pays the reward
        // once.
        game.Play("show UIRootTwoD/CashRewardWindow;tap UIRootTwoD/CashRewardWindow/BG/btnClose;show " + Root + "CashPanel");
        double reward = GameRun.Number(game.Shown("BG/txtReward")[0]);
        Assert.Equal("Welcome back", game.Shown("txtTitle")[0]);
        // 600 seconds in world 1001 earn 1,000; the margin covers the extra seconds that pass
        // during the run.
        Assert.InRange(reward, 1000, 1010);
        Assert.InRange(GameRun.Number(game.Shown("btnCollect/txtReward")[0]), 3 * reward, 3 * reward + 3);
        Assert.Equal(30000 + reward, GameRun.Number(game.Shown("txtCash")[0]));

        // Without another rewind of QuitTime, the next Play opens no reward window.
        game.Play("show UIRootTwoD/CashRewardWindow");
        Assert.Empty(game.Shown("txtTitle"));

        Away();
        // Collecting after a second rewind adds three times the reward, about 3,000.
        game.Play("tap UIRootTwoD/CashRewardWindow/BG/btnCollect;wait 3;show " + Root + "CashPanel");
        Assert.InRange(GameRun.Number(game.Shown("txtCash")[0]), 30000 + reward + 3000, 30000 + reward + 3030);
    }
}

public class ProgressRuleTests
{
    [Fact]
    public void PricesScaleWithTheWorldsProfitAndCostMul()
    {
        InProcess.FreshSave();
        var info = new UpgradeInfo(1002);
        var types = new[] { UpgradeType.Speed, UpgradeType.Workers, UpgradeType.Strength };
        Assert.Equal(new[] { 15000.0, 7500, 450000 }, types.Select(info.GetCost));
        foreach (var type in types) info.SetLv(type, 2);
        // At level 2, Speed and Workers cost 2.2 times the base price and Strength 10/3 times:
        // 15,000 becomes 33,000 and 450,000 becomes 1,500,000.
        Assert.Equal(new[] { 33000.0, 16500, 1500000 }, types.Select(info.GetCost));
    }

    [Fact]
    public void WorkersStopAtTheWorldsMaxAntAndNoLevelIsBoughtWithoutCash()
    {
        InProcess.FreshSave();
        var info = new UpgradeInfo(1001);
        // Levels 9 and 39 are one below the caps: Workers stops at world 1001's 10 ants and Speed
        // at 40.
        info.SetLv(UpgradeType.Workers, 9);
        info.SetLv(UpgradeType.Speed, 39);
        Assert.False(info.IsMax(UpgradeType.Workers) || info.IsMax(UpgradeType.Speed));
        info.SetLv(UpgradeType.Workers, 10);
        info.SetLv(UpgradeType.Speed, 40);
        Assert.True(info.IsMax(UpgradeType.Workers) && info.IsMax(UpgradeType.Speed));

        info.SetLv(UpgradeType.Strength, 1);
        // Gold one short of the 3,000 Strength price leaves both the level and the gold unchanged.
        Singleton<CurrencyMgr>.Instance.Gold = info.GetCost(UpgradeType.Strength) - 1;
        info.LvUp(UpgradeType.Strength);
        Assert.Equal(1, info.GetLv(UpgradeType.Strength));
        Assert.Equal(2999, Singleton<CurrencyMgr>.Instance.Gold);
    }

    [Fact]
    public void AScreenTapSpeedsTheWalkByHalfForTwoSeconds()
    {
        InProcess.FreshSave();
        var group = new AntGroup(1001);
        group.SetData(new AntData(1001));
        var ant = new AntInfo { m_state = AntState.Walk };
        ant.SetGroup(group);
        // A tap raises the walk speed to 1.5; 1.9 s of group frames keeps it, and 0.2 s more ends
        // it once two seconds have passed.
        group.ClickAcc();
        Assert.Equal(1.5f, ant.GetSpeed());
        InProcess.Frames(1.9f, group.m_Update);
        Assert.Equal(1.5f, ant.GetSpeed());
        InProcess.Frames(0.2f, group.m_Update);
        Assert.Equal(1f, ant.GetSpeed());
    }

    [Fact]
    public void AWorldUnlocksOnlyAfterThePreviousWorldIsComplete()
    {
        InProcess.FreshSave();
        Singleton<WorldMgr>.Instance.Init();
        ItemsInfo gardenItems = InProcess.Items(1001);
        WorldInfo garden = Singleton<WorldMgr>.Instance.GetWorldInfo(1001), kitchen = Singleton<WorldMgr>.Instance.GetWorldInfo(1002), picnic = Singleton<WorldMgr>.Instance.GetWorldInfo(1003);
        garden.State = WorldState.Cur;
        kitchen.State = picnic.State = WorldState.Lock;
        // With the garden's item at level 1 of 2, the kitchen is next but cannot unlock, and
        // neither the picnic nor the current garden can.
        gardenItems.ItemLv = 1;
        Assert.Equal(new[] { false, true, false, false, false }, new[] { kitchen.CanUnlock(), kitchen.NextUnlock(), picnic.CanUnlock(), picnic.NextUnlock(), garden.CanUnlock() });

        gardenItems.ItemLv = 2;
        Assert.True(kitchen.CanUnlock());
        kitchen.Unlock();
        // With the kitchen's item at level 0, the picnic becomes next but cannot unlock.
        Singleton<ItemsMgr>.Instance.GetInfo(1002).ItemLv = 0;
        Assert.Equal(new[] { false, false, true }, new[] { kitchen.CanUnlock(), picnic.CanUnlock(), picnic.NextUnlock() });
    }

    [Fact]
    public void TheLastItemOfAWorldCompletesItWhenItsRewardCloses()
    {
        InProcess.FreshSave();
        // One more piece fills item level 1's 15 and opens the reward window as ItemsComplete.
        var info = new ItemsInfo(1001) { ItemLv = 1, CurItemsCount = 14 };
        info.AddCount(1);
        Assert.True(info.IsComplete());
        Assert.False(info.WorldComplete());
        var window = BaseWindowWrapper<CashRewardWindow>.Instance;
        Assert.True(window.gameObject.activeSelf);
        Assert.Equal(RewardWinType.ItemsComplete, window.rewardType);

        // Collecting moves to level 2, the last, so the world is complete. The count stays 15, no
        // pieces are handed out and the window closes.
        window.Collect(1);
        Assert.True(info.WorldComplete());
        Assert.False(info.IsComplete());
        Assert.Equal(new[] { 2, 15, -1 }, new[] { info.ItemLv, info.CurItemsCount, info.GetPieceID() });
        Assert.False(window.gameObject.activeSelf);
    }

    [Fact]
    public void OfflineRewardIsTheTimeAwayTimesTheSecondIncome()
    {
        InProcess.FreshSave();
        Assert.Equal(0, Singleton<OfflineMgr>.Instance.CountOffTime());
        // QuitTime holds Unix seconds; 600 back reads 600, or 601 if a second ticks over.
        LocalSave.SetString("QuitTime", (System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 600).ToString());
        Assert.InRange(Singleton<OfflineMgr>.Instance.CountOffTime(), 600, 601);

        // Makes sure the ant groups exist before GetReward is asked for them.
        if (Singleton<AntMgr>.Instance.GetAntGroup(1001) == null) Singleton<AntMgr>.Instance.Init();
        // Ten minutes away earn 1,000 in world 1001 and a hundred times that in world 1002.
        Assert.Equal(1000, Singleton<OfflineMgr>.Instance.GetReward(600, 1001), 6);
        Assert.Equal(100000, Singleton<OfflineMgr>.Instance.GetReward(600, 1002), 6);
    }

    [Fact]
    public void RewardWindowsGiveOnceOnCloseAndThreeTimesOnCollect()
    {
        InProcess.FreshSave();
        var window = BaseWindowWrapper<CashRewardWindow>.Instance;
        // With no callback, Collect only pays: Collect(1) adds the reward once and Collect(3)
        // three times, so 100 + 300 = 400.
        window.callback = null;
        window.rewardType = RewardWinType.ItemsComplete;
        window.reward = 100;
        Singleton<CurrencyMgr>.Instance.Gold = 0;
        window.Collect(1);
        Assert.Equal(100, Singleton<CurrencyMgr>.Instance.Gold);
        window.Collect(3);
        Assert.Equal(400, Singleton<CurrencyMgr>.Instance.Gold);
    }
}
