// Sign-in: scene 0 (MainEntry, HttpManager, UILogin) against the server stand-in, run in-process.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LoginTests
{
    static string url;
    internal static readonly Lazy<bool> server = new Lazy<bool>(() =>
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string port = ((IPEndPoint)probe.LocalEndpoint).Port.ToString();
        probe.Stop();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", url = "http://127.0.0.1:" + port);
        var main = Assembly.Load("GameServer").EntryPoint;
        new Thread(() => main.Invoke(null, new object[] { new[] { port, Path.Combine(AppContext.BaseDirectory, "Resources", "Config") } })) { IsBackground = true }.Start();
        Thread.Sleep(500);
        return true;
    });

    // Sets the signed-in player's state on the server stand-in, e.g. ("user_add", "propId=102&num=1").
    internal static string ServerCall(string endpoint, string form)
    {
        using var http = new HttpClient();
        var body = new StringContent(form + "&access_token=" + PlayerInfo.Instance.tokenId, System.Text.Encoding.UTF8, "application/x-www-form-urlencoded");
        return http.PostAsync(url + "/" + endpoint, body).Result.Content.ReadAsStringAsync().Result;
    }

    // The text of the Text at a path, and of the tip window (UIHelper.ShowTips).
    internal static string TextAt(string path) => GameObject.Find(path).GetComponent<UnityEngine.UI.Text>().text;
    internal static string Tip() => TextAt("Canvas/RootC/TipWnd/m_Text");

    internal static void SignIn(bool consent)
    {
        // A fresh start, as a new process: the game's one-time start-up runs again.
        PlayerInfo.Instance.DeleteInstance();
        ExNotify.Instance.DeleteInstance();
        typeof(MainEntry).GetField("bInitSuccess", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Engine.Reset();
        Engine.RegisterScene(0, "Scenes/0");
        Engine.RegisterScene(1, "Scenes/1");
        SceneManager.LoadScene(0);
        Engine.RunSeconds(1);
        if (consent) Engine.Execute("click UILogin/info/ok", TextWriter.Null);
        Engine.RunSeconds(3);
    }

    // A new player (own prefs and save folder) signs in against the server stand-in.
    internal static void SignInNewPlayer()
    {
        Assert.True(server.Value);
        Engine.ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid()));
        SignIn(true);
    }

    [Fact]
    public void SignIn_RegistersNewUserThenFindsReturningOne_AndLoadsServerProps()
    {
        SignInNewPlayer();
        var player = PlayerInfo.Instance;
        Assert.True(player.isRegister);
        Assert.NotEqual("", player.tokenId);
        Assert.Equal("1", player.getUserData("level"));
        Assert.Equal(1, player.getHaveItem(101).level);
        Assert.NotNull(player.getHaveMenu(301));
        Assert.Null(player.getHaveStaff(202));
        Assert.Contains("\"101\":1", PlayerPrefs.GetString("restaurant_status"));

        string id = player.deviceID;
        Assert.DoesNotContain("access_token", ServerCall("user_token", "grant_type=password&username=" + id + "&password=" + id));

        string uid = player.user_uid;
        SignIn(false);
        Assert.False(PlayerInfo.Instance.isRegister);
        Assert.Equal(uid, PlayerInfo.Instance.user_uid);
        Assert.NotNull(PlayerInfo.Instance.GetUserProp(201));
    }

    // Gold changes inside the 2.5 s window: one with a callback goes at once and gets its reply;
    // one without waits in the queue and is sent once the window has passed.
    [Fact]
    public void GoldChanges_WithACallbackAnswered_InsideTheWindow_QueuedOnesSentAfter()
    {
        SignInNewPlayer();
        long Gold() => (long)LitJson.JsonMapper.ToObject(ServerCall("game_info", ""))["data"]["income"];
        long gold = Gold();
        string added = null, cost = null;
        HttpManager.Instance.RequestAddProp(2, income: 10);
        HttpManager.Instance.RequestAddProp(2, income: 20, callback: s => added = s);
        HttpManager.Instance.RequestCostProp(2, income: 4, callback: s => cost = s);
        HttpManager.Instance.RequestCostProp(2, income: 1);
        Engine.RunSeconds(1);
        Assert.NotNull(added);
        Assert.NotNull(cost);
        Engine.RunSeconds(3);
        Assert.Equal(gold + 10 + 20 - 4 - 1, Gold());
    }
}
