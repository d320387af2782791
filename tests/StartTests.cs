// Starting the hall: the first-run guide for a new player, and the bar's offline income for a
// returning one.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    // Job 12: a new player steps the first-run guide to its end, picking up the guide's coins at step 3; a returning one gets no guide.
    [Fact]
    public void FirstRunGuide_NewPlayerStepsToItsEnd_PickingUpCoins_ReturningPlayerGetsNone()
    {
        LoginTests.SignInNewPlayer();
        var ui = SingletonForMono<UIManager>.Instance;
        Assert.NotNull(ui.GetWnd("NewGuideWnd"));
        int coins = TableManager.Instance.GetPMenuLevelData().Single(p => p.menu_id == TableManager.Instance.GetPMenuData()[0].id && p.level == 1).in_gold;
        float gold = PlayerInfo.Instance.gold;
        var guest = HallCtrl.Instance.visitorManage.VisitorCtrlList[0];
        Assert.Equal(VisitorState.eCallMenu, guest.eVisitorState);

        // Step 1 has the guide's guest order, step 3 picks up the guide's coins at stool 0.
        for (int step = 1; step <= 3; step++) Engine.Execute("click Canvas/RootC/NewGuideWnd/m_ButtonMask", TextWriter.Null);
        Engine.RunSeconds(1);
        Assert.NotEqual(VisitorState.eCallMenu, guest.eVisitorState);
        Assert.Equal(gold + coins, PlayerInfo.Instance.gold);
        Assert.Empty(GameObject.Find("HallCtrl/PayMange/Pay/Pay_0").GetComponentsInChildren<PayCtrl>());

        for (int step = 4; step <= 6; step++) Engine.Execute("click Canvas/RootC/NewGuideWnd/m_ButtonMask", TextWriter.Null);
        Assert.NotNull(ui.GetWnd("NewGuideWnd"));
        Engine.Execute("click Canvas/RootC/NewGuideWnd/m_ButtonMask", TextWriter.Null);
        Assert.Null(ui.GetWnd("NewGuideWnd"));

        LoginTests.SignIn(false);
        Assert.NotNull(SingletonForMono<UIManager>.Instance.GetWnd("HallWnd"));
        Assert.Null(SingletonForMono<UIManager>.Instance.GetWnd("NewGuideWnd"));
    }

    // Job 13: a returning player who left 10 minutes ago finds 10 minutes of the tables' income in the bar, never past its limit.
    [Fact]
    public void OfflineIncome_TenMinutesAway_FillsTheBar_UpToItsLimit()
    {
        LoginTests.SignInNewPlayer();
        // A new player owns the bar (100) and the first table (101), both at level 1.
        var levels = TableManager.Instance.GetPItemLevelData();
        int perMinute = levels.Single(p => p.item_id == 101 && p.level == 1).income_gold;
        int limit = levels.Single(p => p.item_id == 100 && p.level == 1).limit_gold;
        // The player quits (the game stamps the leave time in its save), and the save is set back 10 minutes.
        Engine.Run(new StringReader("quit"), TextWriter.Null);
        var save = SingletonForMono<UserManager>.Instance.Owner;
        Assert.Equal(0, save.uHall.iProfit);
        save.LastLogoutTime -= 10 * 60;
        SingletonForMono<UserManager>.Instance.MaybeChanged();

        LoginTests.SignIn(false);
        Assert.Equal(10 * perMinute, SingletonForMono<UserManager>.Instance.Owner.uHall.iProfit);
        Assert.Equal((10 * perMinute).ToString(), LoginTests.TextAt("Bar/CanvasContainer/Canvas/Bg/textGold"));

        // Away as long again with the bar nearly full: the bar stops at its limit.
        Engine.Run(new StringReader("quit"), TextWriter.Null);
        save = SingletonForMono<UserManager>.Instance.Owner;
        save.uHall.iProfit = limit - perMinute;
        save.LastLogoutTime -= 10 * 60;
        SingletonForMono<UserManager>.Instance.MaybeChanged();
        LoginTests.SignIn(false);
        Assert.Equal(limit, SingletonForMono<UserManager>.Instance.Owner.uHall.iProfit);
    }
}
