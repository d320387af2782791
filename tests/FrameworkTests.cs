// Windows and notifications: a window hears the ids it lists while open, and no longer once closed;
// a preloaded window is parked once; a listener that unregisters mid-send skips no other.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FrameworkTests
{
    [Fact]
    public void OpenWindow_HandlesItsNotification_UntilClosed()
    {
        Engine.Reset();
        Engine.ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
        var ui = SingletonForMono<UIManager>.Instance;
        ui.Startup();
        var text = ui.OpenWndBy("TipWnd").transform.Find("m_Text").GetComponent<Text>();

        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.TIP_OPEN, "saved");
        Assert.Equal("saved", text.text);

        ui.CloseWndBy("TipWnd");
        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.TIP_OPEN, "late");
        Assert.Equal("saved", text.text);
    }

    // A window preloaded twice: one callback each time, and the one parked instance is the one that opens.
    [Fact]
    public void PreloadingAParkedWindowAgain_RunsItsCallbackOnce_AndOpensTheParkedOne()
    {
        Engine.Reset();
        Engine.ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
        var ui = SingletonForMono<UIManager>.Instance;
        ui.Startup();
        int calls = 0;
        ui.CreatePreloadingWnd("TipWnd", () => calls++);
        var parked = ui.RootA.Find("TipWnd").gameObject;
        ui.CreatePreloadingWnd("TipWnd", () => calls++);
        Assert.Equal(2, calls);
        Assert.Same(parked, ui.OpenWndBy("TipWnd"));
    }

    // A listener that unregisters itself while a notification is sent: the next one still hears it.
    [Fact]
    public void SendNotification_ListenerThatUnregistersItself_SkipsNoOtherListener()
    {
        var notify = new ExNotify();
        object first = new object(), second = new object();
        int heard = 0;
        notify.RegisterNotify(CLIENT_NOTIFI_ID.TIP_OPEN, n => notify.UnRegisterNotify(CLIENT_NOTIFI_ID.TIP_OPEN, first), first);
        notify.RegisterNotify(CLIENT_NOTIFI_ID.TIP_OPEN, n => heard++, second);

        notify.SendNotification(CLIENT_NOTIFI_ID.TIP_OPEN, "once");
        Assert.Equal(1, heard);
    }
}
