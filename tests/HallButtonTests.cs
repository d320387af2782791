// The hall's boost buttons (solicitation, auto service, double revenue) through their reward popup,
// whose ad finishes at once on the server stand-in, and the restaurant manager window.
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class HallButtonTests
{
    static readonly string Hall = "Canvas/RootA/HallWnd/", Popup = "Canvas/RootB/PopupWnd/";
    static UPop Pop => SingletonForMono<UserManager>.Instance.Owner.uPop;
    static int Piles() => GameObject.Find("HallCtrl/PayMange/Pay").GetComponentsInChildren<PayCtrl>().Length;

    // A hall button opens its popup; the popup's ad button, with the day's uses spent, is refused.
    static void RefusedAtLimit(string hallButton, string popupButton)
    {
        Engine.Execute("click " + Hall + hallButton, TextWriter.Null);
        Engine.Execute("click " + Popup + popupButton, TextWriter.Null);
        Engine.RunSeconds(0.5f);
        Assert.Equal("已到达最大次数!", LoginTests.Tip());
    }

    // Solicitation: refused at the daily limit; the ad brings 15 paid visitors (and one more as the popup closes).
    [Fact]
    public void Solicitation_AdAddsFifteenPaidVisitors_RefusedAtDailyLimit()
    {
        LoginTests.SignInNewPlayer();
        var uHall = SingletonForMono<UserManager>.Instance.Owner.uHall;
        int charge = uHall.VisitorChargeCount, free = uHall.VisitorFreeCount;

        Pop.lankeNumTimes = 20;
        RefusedAtLimit("m_btnClickSolicitation", "m_lanke/m_lanke_btn");
        Assert.Equal(charge, uHall.VisitorChargeCount);

        Pop.lankeNumTimes = 0;
        Engine.Execute("click " + Popup + "m_lanke/m_lanke_btn", TextWriter.Null);
        Assert.Equal(charge + 15 + 1, uHall.VisitorChargeCount);
        Assert.Equal(1, Pop.lankeNumTimes);
        Assert.False(SingletonForMono<UIManager>.Instance.CheckWndOpened("PopupWnd"));
        Assert.Equal("0/15", LoginTests.TextAt(Hall + "m_btnClickSolicitation/Bg/m_TextClick"));

        // The hall spends the paid visitors before the day's free ones.
        var visitors = HallCtrl.Instance.visitorManage.VisitorCtrlList;
        int before = visitors.Count;
        Engine.RunSeconds(10);
        Assert.True(visitors.Count > before);
        Assert.Equal(charge + 16 - (visitors.Count - before), uHall.VisitorChargeCount);
        Assert.Equal(free, uHall.VisitorFreeCount);
    }

    // Auto service: refused at the daily limit; once on, seated visitors order, are served and pay without taps.
    [Fact]
    public void AutoService_OrdersServesAndCollectsWithoutTaps_RefusedAtDailyLimit()
    {
        LoginTests.SignInNewPlayer();
        Engine.RunSeconds(8);
        var visitors = HallCtrl.Instance.visitorManage.VisitorCtrlList;
        Assert.Equal(VisitorState.eCallMenu, visitors[1].eVisitorState);

        Pop.zizhuTimes = 10;
        RefusedAtLimit("m_btnAutoService", "m_zizhu/m_zizhu_btn");
        Assert.False(PlayerInfo.Instance.isAutoService());
        Assert.Equal(VisitorState.eCallMenu, visitors[1].eVisitorState);

        // On: both seated visitors order at once and the guide's coins at stool 0 are collected.
        Pop.zizhuTimes = 0;
        Engine.Execute("click " + Popup + "m_zizhu/m_zizhu_btn", TextWriter.Null);
        Assert.True(PlayerInfo.Instance.isAutoService());
        Assert.Equal(VisitorState.eNone, visitors[0].eVisitorState);
        Assert.Equal(VisitorState.eNone, visitors[1].eVisitorState);
        Engine.RunSeconds(1);
        Assert.Equal(10, PlayerInfo.Instance.gold);
        Assert.Equal(0, Piles());

        // The waiter cooks and serves; the payments are picked up by themselves.
        Engine.RunSeconds(30);
        Assert.True(PlayerInfo.Instance.gold >= 20);
        Assert.Equal(0, Piles());
    }

    // Double revenue: refused at the daily limit; while it runs a pickup counts twice.
    [Fact]
    public void DoubleRevenue_PickupCountsTwice_RefusedAtDailyLimit()
    {
        LoginTests.SignInNewPlayer();
        Pop.shouyiTimes = 10;
        RefusedAtLimit("m_btnDoubleRevenue", "m_shouyi/m_shouyi_btn");
        Assert.False(PlayerInfo.Instance.isDouble());

        Pop.shouyiTimes = 0;
        Engine.Execute("click " + Popup + "m_shouyi/m_shouyi_btn", TextWriter.Null);
        Engine.RunSeconds(1.5f);
        Assert.True(PlayerInfo.Instance.isDouble());
        Assert.True(GameObject.Find(Hall + "m_btnDoubleRevenue/m_doubleTimeBg").activeInHierarchy);

        // The guide left a 10-gold pile at stool 0; tapped now it brings 20.
        Assert.Equal(10, GameObject.Find("HallCtrl/PayMange/Pay/Pay_0/PayPrefab(Clone)").GetComponent<PayCtrl>().iGold);
        Engine.Execute("tap HallCtrl/PayMange/Pay/Pay_0/PayPrefab(Clone)", TextWriter.Null);
        Engine.RunSeconds(1);
        Assert.Equal(20, PlayerInfo.Instance.gold);
        Assert.Equal(0, Piles());
    }

    // Restaurant manager: a dish before its previous one is refused; buying the second waiter puts Staff_1 in the hall,
    // and its row's buttons still open the popup once.
    [Fact]
    public void RestaurantManager_BuysWaiterIntoHall_RefusesDishBeforeItsPrevious()
    {
        LoginTests.SignInNewPlayer();
        string panel = "Canvas/RootB/RestaurantMgrWnd/Panel/";
        Engine.Execute("click " + Hall + "m_btnHallManage", TextWriter.Null);
        Engine.Execute("click " + panel + "m_onmenu", TextWriter.Null);
        Engine.Execute("click " + panel + "m_menu/Scroll View/Viewport/m_menu_Content/m_menu_item(Clone)/item2", TextWriter.Null);
        Engine.RunSeconds(0.5f);
        Assert.Equal("请先购买上一个菜谱！", LoginTests.Tip());
        Assert.Null(GameObject.Find("Canvas/RootC/ItemPopupWnd"));

        Engine.Execute("click " + panel + "m_onWaiter", TextWriter.Null);
        Engine.Execute("click " + panel + "m_waiter/Scroll View/Viewport/m_waiter_Content/m_waiter_item(Clone)[1]/buy", TextWriter.Null);
        Assert.Null(GameObject.Find("HallCtrl/Staff/Staff_1"));
        PlayerInfo.Instance.addGold(500);
        Engine.RunSeconds(2);
        Engine.Execute("click Canvas/RootC/ItemPopupWnd/m_waiter_buy/buy", TextWriter.Null);
        Engine.RunSeconds(2);
        Assert.Equal(0, PlayerInfo.Instance.gold);
        Assert.NotNull(PlayerInfo.Instance.getHaveStaff(202));
        Assert.True(GameObject.Find("HallCtrl/Staff/Staff_1").activeInHierarchy);
        Assert.Equal(2, HallCtrl.Instance.staffManage.StaffCtrlList.Count);
        Assert.Contains("\"propId\":202", LoginTests.ServerCall("user_prop", ""));

        // The rows rebuilt after the buy keep one handler on each button, so a tap opens the popup once.
        var row = GameObject.Find(panel + "m_waiter/Scroll View/Viewport/m_waiter_Content").transform.GetChild(2);
        Assert.Equal("伙计 Lv.1", row.Find("name").GetComponent<Text>().text);
        var calls = typeof(UnityEvent).GetField("calls", BindingFlags.NonPublic | BindingFlags.Instance);
        Assert.Single((IEnumerable)calls.GetValue(row.Find("up").GetComponent<Button>().onClick));
    }
}
