// The player's account windows from the hall: withdrawing red envelopes, the exchange address
// form, and the profile window with the music switch.
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AccountTests
{
    static void Click(string path)
    {
        Engine.Execute("click " + path, TextWriter.Null);
        Engine.RunSeconds(1);
    }

    // Job: withdraw a red-envelope tier (WhitdrawWnd), refused unbound, short or below its level, once per tier and day.
    [Fact]
    public void Withdraw_NeedsWeChatAndBalance_PaysTheFirstTierOnce_AndListsTheRecord()
    {
        const string wnd = "Canvas/RootB/WhitdrawWnd/";
        LoginTests.SignInNewPlayer();
        // The record is opened before its reply arrives: shown empty, no error.
        var errors = new StringWriter();
        Engine.Execute("click Canvas/RootA/HallWnd/RedEnvelope/m_withdraw", TextWriter.Null);
        Engine.Execute("click " + wnd + "top/m_onLog", errors);
        Assert.Equal("", errors.ToString());
        Engine.RunSeconds(1);
        Click(wnd + "m_btn");
        Assert.Equal("需要绑定微信哦！", LoginTests.Tip());

        // WeChat bound and 2500 units on the account; the client learns both on its next start.
        LoginTests.ServerCall("user_info", "openId=x");
        LoginTests.ServerCall("userAccount_changeAmount", "changeAmount=2500");
        LoginTests.SignIn(false);
        // Withdraw tapped before the record reply arrives: no error.
        Engine.Execute("click Canvas/RootA/HallWnd/RedEnvelope/m_withdraw", TextWriter.Null);
        Engine.Execute("click " + wnd + "m_btn", errors);
        Assert.Equal("", errors.ToString());
        Engine.RunSeconds(2);
        Click(wnd + "m_btn");
        Assert.Equal("余额不足！", LoginTests.Tip());

        // With 3500 units, a first tier that needs restaurant level 2 is refused at level 1.
        PlayerInfo.Instance.addRedPacketNum(1000);
        PlayerInfo.Instance.gameCfg["user_withdraw_level"] = "{\"1\":2,\"2\":2,\"3\":3}";
        Click(wnd + "top/m_close");
        Click("Canvas/RootA/HallWnd/RedEnvelope/m_withdraw");
        Click(wnd + "m_btn");
        Assert.Equal("餐厅等级不足！", LoginTests.Tip());

        // Needing level 1, the first tier (3000 units) goes through.
        PlayerInfo.Instance.gameCfg["user_withdraw_level"] = "{\"1\":1,\"2\":2,\"3\":3}";
        Click(wnd + "top/m_close");
        Click("Canvas/RootA/HallWnd/RedEnvelope/m_withdraw");
        Click(wnd + "m_btn");
        Assert.Equal("提现成功，优先审批中~请观察微信到账情况!", LoginTests.Tip());
        Assert.Equal(500, PlayerInfo.Instance.redPacketNum);

        // Tapped again in the same panel with the balance for it: today's payout shows the countdown, no request.
        PlayerInfo.Instance.addRedPacketNum(3000);
        Engine.RunSeconds(1);
        Click(wnd + "m_btn");
        Assert.NotNull(GameObject.Find(wnd + "m_whitdrawTime"));
        Assert.Equal(3500, PlayerInfo.Instance.redPacketNum);

        // Opened again: the record lists the payout and the first tier is refused.
        Click(wnd + "top/m_close");
        Click("Canvas/RootA/HallWnd/RedEnvelope/m_withdraw");
        Click(wnd + "top/m_onLog");
        Assert.Equal("0.3元", LoginTests.TextAt(wnd + "m_log/m_logList/Viewport/m_logContent/m_logItem(Clone)/gold"));
        Click(wnd + "m_list/Viewport/Content/m_level/itemList/item(Clone)[0]");
        Assert.Equal("该档位已提现了哦！", LoginTests.Tip());
        Assert.Equal("已提现", LoginTests.TextAt(wnd + "m_list/Viewport/Content/m_level/itemList/item(Clone)/1/txt"));
    }

    // Job: save the exchange delivery address (ExchangeWnd); refused empty, shown again after a restart.
    [Fact]
    public void ExchangeAddress_RefusedEmpty_SavedWhenFilled_AndShownAgainAfterRestart()
    {
        const string form = "Canvas/RootB/ExchangeWnd/m_address/";
        var fields = new[] { ("name", "张三"), ("phone", "13800000000"), ("province", "广东省"), ("city", "广州市"), ("county", "天河区"), ("address", "体育西路1号") };
        LoginTests.SignInNewPlayer();
        Click("Canvas/RootA/HallWnd/m_btnExchange");
        Click("Canvas/RootB/ExchangeWnd/top/m_addressBtn");
        Click(form + "m_okBtn");
        Assert.Equal("请填写收件人信息！", LoginTests.Tip());
        Engine.RunSeconds(1);

        foreach (var (field, text) in fields)
            Engine.Execute("type " + form + field + " = " + text, TextWriter.Null);
        Click(form + "m_okBtn");
        Assert.Equal("地址保存成功！", LoginTests.Tip());

        LoginTests.SignIn(false);
        Click("Canvas/RootA/HallWnd/m_btnExchange");
        Click("Canvas/RootB/ExchangeWnd/top/m_addressBtn");
        foreach (var (field, text) in fields)
            Assert.Equal(text, GameObject.Find(form + field).GetComponent<InputField>().text);
    }

    // Job: the profile window shows the server's name and invite code; the sound button stops and restarts the music.
    [Fact]
    public void UserInfo_ShowsNameAndInviteCode_SoundButtonSwitchesMusicOffAndOn()
    {
        LoginTests.SignInNewPlayer();
        var user = JsonMapper.ToObject(LoginTests.ServerCall("user_info", ""));
        var game = JsonMapper.ToObject(LoginTests.ServerCall("game_info", ""))["data"];
        Click("Canvas/RootA/HallWnd/mask/m_btnHead");
        Assert.Equal(user["fullName"].ToString(), LoginTests.TextAt("Canvas/RootB/UserInfoWnd/m_info/name"));
        Assert.Equal("邀请码:" + game["sharecode"], LoginTests.TextAt("Canvas/RootB/UserInfoWnd/m_info/code"));

        var music = GameObject.Find("BgmManager").GetComponent<AudioSource>();
        var stopIcon = GameObject.Find("Canvas/RootA/HallWnd/m_soundBtn").transform.Find("stop").gameObject;
        Assert.True(music.isPlaying);
        Click("Canvas/RootA/HallWnd/m_soundBtn");
        Assert.False(music.isPlaying);
        Assert.True(stopIcon.activeSelf);
        Click("Canvas/RootA/HallWnd/m_soundBtn");
        Assert.True(music.isPlaying);
        Assert.False(stopIcon.activeSelf);
    }
}
