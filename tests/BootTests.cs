/*
 * Runs the full boot from a fresh host against a web root and checks what it leaves behind: config
 * and language loaded, remote and local versions read, and the Game scene reached. Other facts
 * supply a config that cannot be fetched, or config lines that force an update, and expect the
 * boot to stop before the version stage. The update dialog reads its answers from the text passed
 * to Reset as standard input.
 */
using System.IO;
using UnityEngine;
using Xunit;

// Jobs 1-3: the boot, the forced update and the language.
public class BootTests
{
    const string BinUrl = "OpenURL: http://static.config-host.example/keep_ab/bin/";

    [Fact]
    public void BootLoadsConfigLanguageAndVersionsThenStartsTheGame()
    {
        TestHost.Reset();
        TestHost.Boot();

        Assert.True(TestHost.InGame);
        Assert.Equal("en,cn1", Config.cfgs["global-langs"]);
        Assert.Equal("Download", LocalLang.GetLang("btn_download"));
        Assert.Equal("1", AppLoader.remote_version_info1.GetDllVer());
        Assert.Equal("2", AppLoader.remote_version_info1.GetFlistVer());
        Assert.Equal("2", AppLoader.local_version_info.GetFlistVer("share_res-filelist.txt"));
    }

    [Fact]
    public void ConfigThatCannotBeFetchedStopsTheBoot()
    {
        // A new empty folder used as the web root makes the config request fail with 404.
        TestHost.Reset(TestHost.NewFolder());
        TestHost.Boot();

        Assert.False(TestHost.InGame);
        Assert.Contains("cant load config_str: 404 Not Found", TestHost.Log);
        Assert.DoesNotContain("load and init local and remote versions", TestHost.Log);
    }

    [Fact]
    public void OldestVersionAboveLocalShowsTheDialogUntilOk()
    {
        // Local 1.0.0 is below oldest 1.1.0, so the update is forced. The first answer, no, brings
        // the dialog back; the second, ok, opens the download link for default_version and quits.
        TestHost.Reset(TestHost.CdnWith("oldest_version:1.1.0\ndefault_version:1.2.3"), "no\nok\n");
        TestHost.Boot();

        string log = TestHost.Log;
        Assert.Equal(2, log.Split("[dialog] New version: A new version of the game is out.").Length - 1);
        Assert.Contains(BinUrl + "game_1.2.3.apk", log);
        Assert.True(Host.quit);
        Assert.Equal("Version 1.0.0 can no longer be played, version 1.1.0 is out.", App.BigLoadingMessage);
        Assert.DoesNotContain("load and init local and remote versions", log);
    }

    [Fact]
    public void ChannelEntryDecidesByMajorMinor()
    {
        TestHost.Reset(TestHost.CdnWith("ly_default:version=2.0.0&url=./game_new.apk&title=Update%20now"), "ok\n");
        TestHost.Boot();
        Assert.Contains("[dialog] Update now: ", TestHost.Log);
        Assert.Contains(BinUrl + "game_new.apk", TestHost.Log);

        // The channel entry names 1.0.7, which shares major and minor with the local 1.0.0. So no
        // dialog appears, and even an oldest_version of 9.0.0 does not stop the boot.
        TestHost.Reset(TestHost.CdnWith("1.0.0-ly_default:version=1.0.7\noldest_version:9.0.0"));
        TestHost.Boot();
        Assert.True(TestHost.InGame);
        Assert.DoesNotContain("[dialog]", TestHost.Log);
    }

    [Theory]
    [InlineData("cn1", true, "cn1")]
    [InlineData("fr", true, "en")]
    [InlineData("cn1", false, "en")]
    public void LanguageIsTheKeptOneWhenAllowedAndListed(string kept, bool use_last, string expected)
    {
        TestHost.Reset();
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "prefs.ini"), "lang_id:" + kept);
        // Restored right after Boot because App.config is shared and Reset does not touch it.
        App.config._use_last_loc_lang = use_last;
        TestHost.Boot();
        App.config._use_last_loc_lang = true;

        Assert.Equal(expected, BuilderConfig.lang_id);
        Assert.Equal(expected == "cn1" ? "退出" : "Exit", LocalLang.GetLang("btn_exit"));
        Assert.Equal("no_such_key", LocalLang.GetLang("no_such_key"));
    }
}
