/*
 * Checks the harvest loop four ways. A scripted run and its reload check cash, ant count and
 * pieces delivered. A single ant is stepped through one trip by hand. An item's piece ids are
 * drawn until none are left. The Adapt scale is checked for three screen sizes.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HarvestTests
{
    [Fact]
    public void AntsHarvestAndTheSaveKeepsWhatTheyBrought()
    {
        var game = new GameRun().Play("show;wait 60;show");
        List<string> cash = game.Shown("CashPanel/BG/txtCash"), count = game.Shown("ItemsPanel/txtCount");
        // The first show gives the starting state: 30,000 cash and one ant. Index 1 of each list
        // is the show after the 60 second wait.
        Assert.Equal(new[] { "30,000", "1" }, new[] { cash[0], game.Shown("AntPanel/BG/txtAnt")[0] });
        Assert.Equal("0 / 10", count[0]);
        // The count reads delivered / needed, so the part before " / " is the number of pieces
        // brought in 60 seconds.
        int pieces = int.Parse(count[1].Split(" / ")[0]);
        Assert.True(pieces >= 3, count[1]);
        // Each piece adds 50, so 4 pieces must read 30,200.
        Assert.Equal(30000 + 50 * pieces, GameRun.Number(cash[1]));
        Assert.Equal(pieces, game.Count("Haptic: LightImpact"));

        // A new Play on the same run must start where the last one ended, so cash and count must
        // survive in the save. Shown indices start again with this Play.
        game.Play("show");
        Assert.Equal(cash[1], game.Shown("CashPanel/BG/txtCash")[0]);
        Assert.Equal(count[1], game.Shown("ItemsPanel/txtCount")[0]);
    }

    [Fact]
    public void AnAntGoesOutOnlyWithAPieceAndBringsItHome()
    {
        InProcess.FreshSave();
        InProcess.Items(1001).ItemLv = 2;
        var group = new AntGroup(1001);
        group.SetData(new AntData(1001));
        var ant = new AntInfo();
        ant.Init(AntType.Normal, 0);
        ant.SetGroup(group);
        var delivered = new List<int>();
        // The handler keeps element 1 of each AntAddItems message; one trip with one piece must
        // record a single 1.
        BroadcastCallBack onAdd = objs => delivered.Add((int)objs[1]);
        Send.RegisterMsg(SendType.AntAddItems, onAdd);

        var states = new List<AntState> { ant.m_state };
        void Run(float seconds)
        {
            // Thirty frames of 1/30 s per simulated second; a state is logged only when it
            // changes.
            for (int i = 0; i < seconds * 30; i++)
            {
                PlayerLoop.Step(1f / 30);
                ant.m_Update();
                if (states[states.Count - 1] != ant.m_state) states.Add(ant.m_state);
            }
        }
        Run(5);
        Assert.Equal(new[] { AntState.Idle }, states);

        double gold = Singleton<CurrencyMgr>.Instance.Gold;
        // Handing the ant piece 0 starts one full trip out of the hole, to the load and back,
        // which adds 50 gold.
        ant.itemsPieceList.Add(0);
        Run(15);
        // Unregistered before the asserts, so a failing assert cannot leave the handler
        // registered.
        Send.UnregisterMsg(SendType.AntAddItems, onAdd);
        Assert.Equal(new[] { AntState.Idle, AntState.OutHole, AntState.Walk, AntState.Loading, AntState.Back, AntState.IntoHole, AntState.Idle }, states);
        Assert.Equal(new[] { 1 }, delivered);
        Assert.Equal(gold + 50, Singleton<CurrencyMgr>.Instance.Gold);
        Assert.Empty(ant.itemsPieceList);
    }

    [Fact]
    public void EachPieceGoesToOneAntUntilNoneIsLeft()
    {
        InProcess.FreshSave();
        var info = new ItemsInfo(1001);
        var ids = new List<int>();
        // A fresh item of 10 pieces hands out ids 0 to 9, then -1 once none is left.
        for (int i = 0; i < 11; i++) ids.Add(info.GetPieceID());
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, -1 }, ids);

        info.AddCount(4);
        // After 4 pieces are counted, ResetHand hands out again from the count, so the next id is
        // 4.
        info.ResetHand();
        Assert.Equal(4, info.GetPieceID());
        Assert.Equal(10, info.curItemsMaxCount);

        info.ItemLv = info.maxLv;
        Assert.True(info.WorldComplete());
        Assert.Equal(-1, info.GetPieceID());
    }

    [Theory]
    [InlineData(1536, 2048, 0.6f)]
    [InlineData(1080, 1920, 1f)]
    [InlineData(1125, 2436, 0.9f)]
    public void AdaptScalesByTheScreensBand(int width, int height, float scale)
    {
        // The scale is taken when Adapt is created; for example 1536x2048 gives 0.6. Setting
        // 1080x1920 afterwards must not change it, and it restores the default size for later
        // tests.
        Screen.SetResolution(width, height, true);
        var adapt = new GameObject("part").AddComponent<Adapt>();
        Screen.SetResolution(1080, 1920, true);
        Assert.Equal(Vector3.one * scale, adapt.transform.localScale);
    }
}
