// Rewards claimed from windows the hall opens: the daily sign (DayClockWnd), the daily tasks (TaskWnd),
// the hall's target task panel and the restaurant level-up rewards (UpLevelWnd), against the server stand-in.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RewardTests
{
    const string Hall = "Canvas/RootA/HallWnd/";

    static Transform Row(string content, int i) => GameObject.Find(content).transform.GetChild(i);
    static string Text(Transform t, string child) => t.Find(child).GetComponent<Text>().text;

    // Daily sign (签到 → DayClockWnd): unbound, a claim asks for WeChat; bound, the signed day's claim adds its red envelope once.
    [Fact]
    public void DailySign_NeedsWeChat_ThenTheSignedDaysClaimAddsItsRedEnvelopeOnce()
    {
        LoginTests.SignInNewPlayer();
        LoginTests.ServerCall("sign_gain", "");
        const string day1 = "click Canvas/RootB/DayClockWnd/m_Content/m_item(Clone)[0]/red";
        Engine.Execute("click " + Hall + "m_btnSignIn", TextWriter.Null);
        Engine.RunSeconds(1);
        Assert.Equal("100%", Text(Row("Canvas/RootB/DayClockWnd/m_Content", 0), "num"));
        Engine.Execute(day1, TextWriter.Null);
        Engine.RunSeconds(0.5f);
        Assert.Equal("需要绑定微信哦!", LoginTests.Tip());

        // Bound on the server; the next start learns the openId from the user lookup.
        LoginTests.ServerCall("user_info", "openId=wx-test");
        LoginTests.SignIn(false);
        Assert.Equal("wx-test", PlayerInfo.Instance.wxopenId);
        Engine.Execute("click " + Hall + "m_btnSignIn", TextWriter.Null);
        Engine.RunSeconds(1);
        Engine.Execute(day1, TextWriter.Null);
        Engine.RunSeconds(1);
        Assert.Equal("领取成功！", LoginTests.Tip());
        Assert.False(Row("Canvas/RootB/DayClockWnd/m_Content", 0).Find("icon2").gameObject.activeSelf);
        Assert.Contains("\"amount\":3000", LoginTests.ServerCall("userAccount_findAccount1", ""));

        Engine.RunSeconds(1);
        Engine.Execute(day1, TextWriter.Null);
        Engine.RunSeconds(0.5f);
        Assert.Equal("已领取!", LoginTests.Tip());
        Assert.Contains("\"amount\":3000", LoginTests.ServerCall("userAccount_findAccount1", ""));

        // Seven days signed and every day claimed: the window still shows the day count.
        LoginTests.ServerCall("task_checkFinishTask", "typeid=1&num=6");
        for (int d = 2; d <= 7; d++)
            LoginTests.ServerCall("task_gain" + (2100 + d) + "/0", "");
        LoginTests.SignIn(false);
        Engine.Execute("click " + Hall + "m_btnSignIn", TextWriter.Null);
        Engine.RunSeconds(1);
        Assert.Equal("7", LoginTests.TextAt("Canvas/RootB/DayClockWnd/m_day"));
    }

    // Daily task (TaskWnd): each go on the video task watches one video; at five it turns claimable and its claim adds its red envelope.
    [Fact]
    public void DailyTask_FiveVideosMakeTheVideoTaskClaimable_ItsClaimAddsItsRedEnvelope()
    {
        LoginTests.SignInNewPlayer();
        const string content = "Canvas/RootB/TaskWnd/m_dayList/Viewport/m_dayContent";
        for (int i = 0; i < 5; i++)
        {
            Engine.Execute("click " + Hall + "m_btnDayTask", TextWriter.Null);
            Engine.RunSeconds(1);
            Assert.Equal("观看5个视频", Text(Row(content, 1), "txt"));
            Assert.Equal(i * 20 + "%", Text(Row(content, 1), "barBg/num"));
            Assert.False(Row(content, 1).Find("tixian").gameObject.activeSelf);
            Engine.Execute("click " + content + "/m_item(Clone)[1]/jingxingzhong", TextWriter.Null);
            Engine.RunSeconds(1);
        }
        Engine.Execute("click " + Hall + "m_btnDayTask", TextWriter.Null);
        Engine.RunSeconds(1);
        Assert.Equal(0, PlayerInfo.Instance.redPacketNum);
        Engine.Execute("click " + content + "/m_item(Clone)[1]/tixian", TextWriter.Null);
        Engine.RunSeconds(2);
        Assert.Equal(1000, PlayerInfo.Instance.redPacketNum);
        Assert.Null(GameObject.Find("Canvas/RootB/TaskWnd"));
    }

    // Target task (hall m_targetTask): "拉客1次" can't be claimed until one solicitation; then its claim adds its gold and shows the next target.
    [Fact]
    public void TargetTask_FirstTargetDoneBySolicitation_ClaimAddsItsGoldAndShowsTheNext()
    {
        LoginTests.SignInNewPlayer();
        var panel = GameObject.Find(Hall + "m_targetTask").transform;
        Engine.Execute("click " + Hall + "m_targetTask/btn", TextWriter.Null);
        Engine.RunSeconds(1);
        Assert.Equal("拉客1次", Text(panel, "task/txt"));
        Assert.Equal("0 / 1", Text(panel, "task/num"));
        Assert.False(panel.Find("task/get").gameObject.activeSelf);

        // One solicitation through its popup and video.
        Engine.Execute("click " + Hall + "m_btnClickSolicitation", TextWriter.Null);
        Engine.RunSeconds(0.5f);
        Engine.Execute("click Canvas/RootB/PopupWnd/m_lanke/m_lanke_btn", TextWriter.Null);
        Engine.RunSeconds(1);
        Assert.Equal("1 / 1", Text(panel, "task/num"));
        float gold = PlayerInfo.Instance.gold;
        Engine.Execute("click " + Hall + "m_targetTask/task/get", TextWriter.Null);
        Engine.RunSeconds(2);
        Assert.Equal(gold + 100, PlayerInfo.Instance.gold);
        Assert.Equal("购买餐桌2", Text(panel, "task/txt"));
        Assert.Equal("+200", Text(panel, "btn/gold_bg/gold"));
        Assert.False(panel.Find("task/get").gameObject.activeSelf);
    }

    // Up level (UpLevelWnd): at restaurant level 3 the level-3 row's claim adds its red envelope; the level-4 row has no claim.
    [Fact]
    public void UpLevel_RowAtTheServerLevelClaimsItsRedEnvelope_RowAboveHasNoClaim()
    {
        LoginTests.SignInNewPlayer();
        LoginTests.ServerCall("user_add", "level=3");
        const string content = "Canvas/RootB/UpLevelWnd/List/Viewport/m_Content";
        Engine.Execute("click " + Hall + "m_btnUpLevel", TextWriter.Null);
        Engine.RunSeconds(1);
        Assert.Equal("餐厅达到4级", Text(Row(content, 2), "txt"));
        Assert.False(Row(content, 2).Find("tixian").gameObject.activeSelf);
        Assert.Equal("75%", Text(Row(content, 2), "barBg/num"));

        Assert.Equal("餐厅达到3级", Text(Row(content, 1), "txt"));
        Engine.Execute("click " + content + "/m_item(Clone)[1]/tixian", TextWriter.Null);
        Engine.RunSeconds(1);
        Assert.Equal("领取成功！", LoginTests.Tip());
        Assert.Equal(10000, PlayerInfo.Instance.redPacketNum);
        Assert.False(Row(content, 1).Find("tixian").gameObject.activeSelf);
        Assert.True(Row(content, 1).Find("yiwancheng").gameObject.activeSelf);
    }
}
