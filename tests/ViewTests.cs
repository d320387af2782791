// Window views: each of the 15 Resources/Windows views opens through UIManager, active, with its
// UI_*Logic, under the canvas root its CustomFlag names, and logs no error.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ViewTests
{
    [Fact]
    public void EveryWindowView_OpensUnderItsRoot_WithoutErrors()
    {
        LoginTests.SignInNewPlayer();
        var ui = SingletonForMono<UIManager>.Instance;
        var log = new StringWriter();
        var stderr = Console.Error;
        // Error output goes to the log, so each window can be checked for "error:" lines.
        Console.SetError(log);
        try
        {
            // Sorted by path, so the windows open in the same order on every run.
            foreach (var file in Directory.GetFiles(Path.Combine(Engine.ResourcesRoot, "Windows"), "*Wnd.view").OrderBy(f => f))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                var wnd = ui.OpenWndBy(name);
                Engine.RunSeconds(0.5f);
                var logic = wnd.GetComponent<UIBase>();
                // Three letters are cut from the name, for example "NewGuideWnd" gives
                // "UI_NewGuideLogic".
                Assert.Equal("UI_" + name.Substring(0, name.Length - 3) + "Logic", logic.GetType().Name);
                Assert.True(wnd.activeInHierarchy, name);
                // BACK maps to RootA, MIDDLE to RootB, and any other flag to RootC.
                var root = logic.CustomFlag == UIManager.RootFlag.BACK ? ui.RootA : logic.CustomFlag == UIManager.RootFlag.MIDDLE ? ui.RootB : ui.RootC;
                Assert.Same(root, wnd.transform.parent);
                // The log keeps growing, so an assert fails at the first window whose opening logs
                // an error.
                Assert.DoesNotContain("error:", log.ToString());
                ui.CloseWndBy(name);
            }
        }
        finally { Console.SetError(stderr); stderr.Write(log); }
    }
}
