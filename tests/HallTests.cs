// The hall (scene 1) after sign-in: a visitor from spawn to payment, buying a table, and the hall's
// rewards (bar profit, a table's gift, the mammon, the target task's claim) through the frame loop;
// waiters, freed seats and visitor speech.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static: test classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HallTests
{
    [Fact]
    public void Visitor_QueuesSitsOrdersIsServedAndPays_TapOnCoinsAddsGold()
    {
        LoginTests.SignInNewPlayer();

        // The first-run guide seats a visitor at stool 0; the first spawned one queues and takes stool 1.
        var visitors = HallCtrl.Instance.visitorManage;
        Engine.RunSeconds(8);
        var visitor = visitors.VisitorCtrlList[1];
        Assert.Equal(1, visitor.iStoolDataIndex);
        Assert.Equal(VisitorState.eCallMenu, visitor.eVisitorState);
        Assert.Equal(visitor.transform.position, HallCtrl.Instance.tableManage.GetTable(0).GetVisitor(1).transform.position);

        // Tapping its order bubble sends the waiter; he cooks, serves, and the visitor eats and pays.
        Engine.Execute("tap HallCtrl/DialogMenu/DialogMenu_1", TextWriter.Null);
        Engine.RunSeconds(1);
        Assert.Equal(StaffState.eBusy, HallCtrl.Instance.staffManage.StaffCtrlList[0].eStaffState);
        Engine.RunSeconds(29);
        var coins = GameObject.Find("HallCtrl/PayMange/Pay/Pay_1").GetComponentsInChildren<PayCtrl>();
        Assert.Equal(10, coins.Single().iGold);

        float gold = PlayerInfo.Instance.gold;
        Engine.Execute("tap HallCtrl/PayMange/Pay/Pay_1/PayPrefab(Clone)", TextWriter.Null);
        Engine.RunSeconds(2);
        Assert.Equal(gold + 10, PlayerInfo.Instance.gold);
        Assert.Empty(GameObject.Find("HallCtrl/PayMange/Pay/Pay_1").GetComponentsInChildren<PayCtrl>());
    }

    [Fact]
    public void ItemPopup_BuysSecondTable_OnlyWithEnoughGold_AndTheHallSetsItUp()
    {
        LoginTests.SignInNewPlayer();
        var level = TableManager.Instance.GetPItemLevelData().Single(p => p.item_id == 102 && p.level == 1);
        SingletonForMono<UIManager>.Instance.OpenWndBy("ItemPopupWnd").GetComponent<UI_ItemPopupLogic>().showDecorate_popup(0, level);

        Engine.Execute("click Canvas/RootC/ItemPopupWnd/m_decorate_popup/buy", TextWriter.Null);
        Engine.RunSeconds(1);
        Assert.Equal("金币不足！", LoginTests.Tip());
        Assert.Single(HallCtrl.Instance.tableManage.TableCtrlList);

        PlayerInfo.Instance.addGold(level.unlock_gold);
        Engine.RunSeconds(3);
        Engine.Execute("click Canvas/RootC/ItemPopupWnd/m_decorate_popup/buy", TextWriter.Null);
        Engine.RunSeconds(2);
        Assert.Equal(0, PlayerInfo.Instance.gold);
        Assert.Equal(1, PlayerInfo.Instance.getUseItem(102).level);
        Assert.Equal(2, HallCtrl.Instance.tableManage.TableCtrlList.Count);
        Assert.True(GameObject.Find("HallCtrl/Table/Table_1/Table").activeInHierarchy);
        Assert.Equal(4, HallCtrl.Instance.tableManage.StoolDataList.Count);
    }

    // Bar profit: the tap on the bar opens its popup only with profit stored; direct and doubled claims.
    [Fact]
    public void BarProfit_TapOpensPopupWithProfit_ClaimAddsItOnceOrTwice()
    {
        LoginTests.SignInNewPlayer();
        var hall = SingletonForMono<UserManager>.Instance.Owner.uHall;
        var ui = SingletonForMono<UIManager>.Instance;
        Engine.Execute("tap Bar", TextWriter.Null);
        Engine.RunSeconds(1);
        Assert.Null(ui.GetWnd("PopupWnd"));

        hall.iProfit = 300;
        float gold = PlayerInfo.Instance.gold;
        Engine.Execute("tap Bar", TextWriter.Null);
        Engine.RunSeconds(1);
        Assert.Equal("+300", LoginTests.TextAt("Canvas/RootB/PopupWnd/m_batai/gold"));
        Engine.Execute("click Canvas/RootB/PopupWnd/m_batai/m_batai_get", TextWriter.Null);
        Engine.RunSeconds(1);
        Assert.Equal(gold + 300, PlayerInfo.Instance.gold);
        Assert.Equal(0, hall.iProfit);
        Assert.Null(ui.GetWnd("PopupWnd"));

        hall.iProfit = 300;
        Engine.Execute("tap Bar", TextWriter.Null);
        Engine.RunSeconds(1);
        Engine.Execute("click Canvas/RootB/PopupWnd/m_batai/m_batai_double", TextWriter.Null);
        Engine.RunSeconds(1);
        Assert.Equal(gold + 900, PlayerInfo.Instance.gold);
        Assert.Equal(0, hall.iProfit);
    }

    // Gift: a table's last meals make it dirty; once its guests leave its gift shows, and the claim
    // adds gold and hides it.
    [Fact]
    public void Gift_ShowsAfterTheTablesMeals_ClaimAddsGoldAndHidesIt()
    {
        LoginTests.SignInNewPlayer();
        // Each stool has had 5 of its 6 meals; the guests at stools 0 and 1 order the sixth.
        var table = SingletonForMono<UserManager>.Instance.Owner.uHall.Tables[0];
        table.LeftEatCount = table.RightEatCount = 5;
        var gift = HallCtrl.Instance.tableManage.GetTable(0).transform.Find("Gift/Root").gameObject;
        Engine.RunSeconds(8);
        Engine.Execute("tap HallCtrl/DialogMenu/DialogMenu_0", TextWriter.Null);
        Engine.Execute("tap HallCtrl/DialogMenu/DialogMenu_1", TextWriter.Null);
        Engine.RunSeconds(10);
        Assert.True(table.Dirty);
        Assert.False(gift.activeSelf);
        Engine.Execute("tap HallCtrl/Table/Table_0/Table/Gift", TextWriter.Null);
        Engine.RunSeconds(1);
        Assert.Null(SingletonForMono<UIManager>.Instance.GetWnd("PopupWnd"));

        Engine.RunSeconds(30);
        Assert.True(gift.activeSelf);
        float gold = PlayerInfo.Instance.gold;
        Engine.Execute("tap HallCtrl/Table/Table_0/Table/Gift", TextWriter.Null);
        Engine.RunSeconds(1);
        Engine.Execute("click Canvas/RootB/PopupWnd/m_liwu/m_liwu_btn", TextWriter.Null);
        Engine.RunSeconds(1);
        Assert.InRange(PlayerInfo.Instance.gold - gold, 1800, 3199);
        Assert.False(gift.activeSelf);
        Assert.False(table.Dirty);
    }

    // Mammon: the figure walks in once the third table is owned; its claim adds the shown gold and
    // brings the other figure; past the day's claims it is refused.
    [Fact]
    public void Mammon_WalksInWithThirdTable_ClaimAddsGold_UntilTheDaysClaimsAreUsed()
    {
        MammonState State(int i) => GameObject.Find("HallCtrl/Mammon/Mammon_" + i).GetComponent<MammonStateCtrl>().eMammonState;
        LoginTests.SignInNewPlayer();
        Engine.RunSeconds(5);
        // One table owned: the figure stays at its start.
        Assert.Equal(MammonState.eNone, State(0));

        LoginTests.ServerCall("user_add", "propId=102&num=1&propPower=1");
        LoginTests.ServerCall("user_add", "propId=103&num=1&propPower=1");
        LoginTests.SignIn(false);
        // Nine of the day's ten claims used: one is left.
        SingletonForMono<UserManager>.Instance.Owner.uPop.caishenTimes = 9;
        Engine.RunSeconds(5);
        Assert.Equal(MammonState.eEnd, State(0));
        float gold = PlayerInfo.Instance.gold;
        Engine.Execute("tap HallCtrl/Mammon/Mammon_0", TextWriter.Null);
        Engine.RunSeconds(1);
        string shown = LoginTests.TextAt("Canvas/RootB/PopupWnd/m_caishen/txt");
        Engine.Execute("click Canvas/RootB/PopupWnd/m_caishen/m_caishen_btn", TextWriter.Null);
        Engine.RunSeconds(3);
        Assert.Equal(shown, "+" + (PlayerInfo.Instance.gold - gold));
        Assert.Equal(MammonState.eNone, State(0));
        Assert.Equal(MammonState.eEnd, State(1));

        // Closing the other figure's popup brings the first back; its claims for the day are used.
        gold = PlayerInfo.Instance.gold;
        Engine.Execute("tap HallCtrl/Mammon/Mammon_1", TextWriter.Null);
        Engine.RunSeconds(1);
        Engine.Execute("click Canvas/RootB/PopupWnd/m_close", TextWriter.Null);
        Engine.RunSeconds(3);
        Engine.Execute("tap HallCtrl/Mammon/Mammon_0", TextWriter.Null);
        Engine.RunSeconds(1);
        Engine.Execute("click Canvas/RootB/PopupWnd/m_caishen/m_caishen_btn", TextWriter.Null);
        Engine.RunSeconds(1);
        Assert.Equal("已到达最大次数!", LoginTests.Tip());
        Assert.Equal(gold, PlayerInfo.Instance.gold);
    }

    // Target task: two taps on its claim before the server replies claim it once.
    [Fact]
    public void TargetTask_TwoClaimTapsBeforeTheReply_ClaimItOnce()
    {
        LoginTests.SignInNewPlayer();
        const string panel = "Canvas/RootA/HallWnd/m_targetTask/";
        var pop = SingletonForMono<UserManager>.Instance.Owner.uPop;
        pop.lankeNum = 1;
        Engine.Execute("click " + panel + "btn", TextWriter.Null);
        Engine.RunSeconds(1);
        float gold = PlayerInfo.Instance.gold;
        Engine.Execute("click " + panel + "task/get", TextWriter.Null);
        Engine.Execute("click " + panel + "task/get", TextWriter.Null);
        Engine.RunSeconds(2);
        Assert.Equal(0, pop.lankeNum);
        Assert.Equal(gold + 100, PlayerInfo.Instance.gold);
        Assert.Equal("购买餐桌2", LoginTests.TextAt(panel + "task/txt"));
    }

    // Waiters: the one owned waiter in slot 1 takes an order; a call with no ticket waiting leaves him idle.
    [Fact]
    public void Waiter_OwnedOnlyInSlotOne_TakesTheOrder_NoTicketLeavesHimIdle()
    {
        LoginTests.SignInNewPlayer();
        // The player owns the slot-1 waiter and not the slot-0 one (power 0 is no level).
        LoginTests.ServerCall("user_add", "propId=201&num=0&propPower=-1");
        LoginTests.ServerCall("user_add", "propId=202&num=1&propPower=1");
        LoginTests.SignIn(false);
        var waiter = HallCtrl.Instance.staffManage.StaffCtrlList.Single();
        Assert.Equal(1, waiter.iPosIndex);
        HallCtrl.Instance.staffManage.NotifyStaffWalkMenu();
        Assert.Equal(StaffState.eIdle, waiter.eStaffState);

        Engine.RunSeconds(8);
        Engine.Execute("tap HallCtrl/DialogMenu/DialogMenu_0", TextWriter.Null);
        Engine.RunSeconds(1);
        Assert.Equal(StaffState.eBusy, waiter.eStaffState);
    }

    // Seats: a seat that the first gift claim put back in the queue is not queued again by the next claim.
    [Fact]
    public void GiftClaimedTwice_QueuesTheFreedSeatOnce()
    {
        LoginTests.SignInNewPlayer();
        var tables = HallCtrl.Instance.tableManage;
        var table = SingletonForMono<UserManager>.Instance.Owner.uHall.Tables[0];
        // The guest at stool 0 leaves a dirty table, and its gift is claimed.
        table.Dirty = true;
        ExNotify.Instance.SendNotification(CLIENT_NOTIFI_ID.VISITOR_EAT_OVER, tables.StoolDataList[0]);
        ExNotify.Instance.SendNotification(CLIENT_NOTIFI_ID.GIFT_HIDE, 0);
        // The table turns dirty again while stool 0 still waits in the queue; that gift is claimed too.
        table.Dirty = true;
        ExNotify.Instance.SendNotification(CLIENT_NOTIFI_ID.GIFT_HIDE, 0);
        Assert.Equal(1, tables.StoolIndexQueue.Count(i => i == 0));
    }

    // Visitor speech: an order added back while the emptied list's line is still pending joins that
    // chain, so no second chain shows the bubble between its lines.
    [Fact]
    public void VisitorSpeech_OrderBackWhileALineIsPending_StartsNoSecondChain()
    {
        LoginTests.SignInNewPlayer();
        var speak = GameObject.Find("DialogSpeakVisitor").GetComponent<DialogSpeakVisitorManage>();
        var bubble = speak.transform.Find("Speak_0/Bg").gameObject;
        // Stool 0's line shows from 2 s to 4 s, then the next one from 6 s.
        speak.AddVisitorOrderMenu(0);
        Engine.RunSeconds(0.5f);
        speak.DelVisitorOrderMenu(0);
        Engine.RunSeconds(2);
        speak.AddVisitorOrderMenu(0);
        Engine.RunSeconds(2.5f);
        Assert.False(bubble.activeSelf);
        Engine.RunSeconds(1.5f);
        Assert.True(bubble.activeSelf);
    }
}
