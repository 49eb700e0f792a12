/*
 * Boots the app and steps frames through Host to check four parts of BaseApp: its periodic unload
 * and GC, the version and fps label it draws, its pause event, and what it releases and saves on
 * quit. A second test calls ParseConfig directly on a hand-made channel table.
 */
using System.Collections.Generic;
using System.IO;
using resource;
using UnityEngine;
using Xunit;

// Jobs 5 and 6: BaseApp's frame upkeep and overlay, and its channel pick.
public class BaseAppTests
{
    [Fact]
    public void FrameUpkeepOverlayPauseAndQuit()
    {
        TestHost.Reset();
        TestHost.Boot();

        Assert.Equal(30, BaseApp.fps.Fps);
        // Splitting the log on the GC message gives one more piece than there are messages, so the
        // test compares counts before and after rather than absolute counts.
        int gc_runs = TestHost.Log.Split("UnloadUnusedAndGC, mem1:").Length;
        Host.Frame();
        // Moving the clock three minutes forward is enough to trigger exactly one more unload and
        // GC run on the next frame.
        Time.time += 3 * 60;
        Host.Frame();
        Assert.Equal(gc_runs + 1, TestHost.Log.Split("UnloadUnusedAndGC, mem1:").Length);

        // The label's height of 710 is the screen height less this bottom space.
        BaseApp.VersionBottomSpace = 10;
        Host.Frame();
        Assert.Contains(GUI.drawn, s => s.StartsWith("Label (x:0, y:0, width:1280, height:710) LowerLeft 1.0.0-ly_default, fps:"));
        BaseApp.DrawVersionEnabled = false;
        Host.Frame();
        BaseApp.DrawVersionEnabled = true;
        Assert.Contains("Box (x:0, y:0, width:10, height:10) RGBA(0, 0, 0, 0) ", GUI.drawn);
        Assert.DoesNotContain(GUI.drawn, s => s.Contains("fps:"));

        bool raised = false;
        BaseApp.OnAppFocusPauseEvent += () => raised = true;
        Host.Pause(true);
        Assert.True(BaseApp.is_app_pause && raised);

        UIBundle2 shop = BundleManager.GetBundle<UIBundle2>("ui_shop", false);
        MyPlayerPrefs.SetString("volume", "3");
        Application.Quit();
        // On quit the shop bundle must be unloaded and MyPlayerPrefs written to prefs.ini in the
        // persistent folder.
        Assert.True(shop.item.Bundle == null);
        Assert.Contains("volume:3", File.ReadAllText(Path.Combine(Application.persistentDataPath, "prefs.ini")));
    }

    [Fact]
    public void ParseConfigPicksTheChannelsLine()
    {
        var dict = new Dictionary<string, string>
        {
            { "default", "dft,1" },
            { "100-199", "range,2,7" },
            { "250", "single,3,8" },
            { "300", "short" },
        };
        string path, code_ver, res_ver;

        // 150 falls in 100-199, so that line is used. 200 matches no key and falls back to
        // default, whose missing third field reads as 0. 300 has only one field and is rejected,
        // and so is any unmatched channel once default is removed.
        Assert.True(BaseApp.ParseConfig(dict, 150, out path, out code_ver, out res_ver));
        Assert.Equal(new[] { "range", "2", "7" }, new[] { path, code_ver, res_ver });
        Assert.True(BaseApp.ParseConfig(dict, 250, out path, out code_ver, out res_ver));
        Assert.Equal("single", path);
        Assert.True(BaseApp.ParseConfig(dict, 200, out path, out code_ver, out res_ver));
        Assert.Equal(new[] { "dft", "1", "0" }, new[] { path, code_ver, res_ver });
        Assert.False(BaseApp.ParseConfig(dict, 300, out path, out code_ver, out res_ver));
        dict.Remove("default");
        Assert.False(BaseApp.ParseConfig(dict, 200, out path, out code_ver, out res_ver));
    }
}
