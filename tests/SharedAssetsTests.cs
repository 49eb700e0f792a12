/*
 * Boots against copies of the web root to check the shared-resource stage that runs before the
 * game. In that stage the filelist is fetched and compared with the cache, and missing files are
 * fetched, saved, and parsed into Lua and json sources and UI materials. Other facts alter a copy
 * by gzipping, breaking or deleting a file, and check that the stage still reads it or stops with
 * a message in App.BigLoadingMessage.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using resource;
using Spark;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 4: the shared assets that BaseMain loads before the game.
public class SharedAssetsTests
{
    [Fact]
    public void BootFetchesCachesAndParsesTheSharedAssets()
    {
        TestHost.Reset();
        TestHost.Boot();

        Assert.True(TestHost.InGame);
        Assert.Equal("1.0.0", MyPlayerPrefs.GetString("full_app_ver"));
        Assert.Contains(TestHost.Seen, s => s.EndsWith("Checking the resources... 0.00/0.00M (100.00%)"));
        // A fresh persistent folder reports nine of the ten listed files as lost. Even so,
        // icons/icon_gold.ab is not in the cache after this stage.
        Assert.Contains("GetLostedFiles, res_ver:2, files:10, lost:9", TestHost.Log);
        Assert.True(File.Exists(CacheManager.GetCachePathname("atlas/common.ab")));
        Assert.False(File.Exists(CacheManager.GetCachePathname("icons/icon_gold.ab")));

        Assert.True(LoadDataState.IsLoaded(LoadDataState.ShareAssets));
        var luas = ReflectionUtils2.GetStaticField<Dictionary<string, byte[]>>(typeof(SparkLua), "_luas", null);
        // The key order is checked too, so the sources must be registered in the order they are
        // read.
        Assert.Equal(new[] { "share_data/main.lua", "share_data/config.lua", "data/json/items.json.gz", "data/json/empty.json.gz" }, luas.Keys);
        Assert.Equal("print(\"main\")\n", System.Text.Encoding.UTF8.GetString(luas["share_data/main.lua"]));

        // The private static default stencil material on Graphic must be set, using the UI/Default
        // shader that ShaderManager returns.
        Material stencil = ReflectionUtils2.GetStaticField<Material>(typeof(Graphic), "s_DefaultUI_Stencil", null);
        Assert.Equal("Default UI Stencil", stencil.name);
        Assert.Same(ShaderManager.Find("UI/Default"), stencil.shader);

        // A second start takes the filelist and the files from the cache.
        string persistent = Application.persistentDataPath;
        // Reset creates a new persistent folder, so the old path is put back to reuse the first
        // boot's cache.
        TestHost.Reset();
        Application.persistentDataPath = persistent;
        TestHost.Boot();
        Assert.True(TestHost.InGame);
        Assert.Contains("Load local filelist", TestHost.Log);
        // lost:0 means every listed file was found in the cache.
        Assert.Contains("lost:0", TestHost.Log);
    }

    [Fact]
    public void GzippedFilelistIsRead()
    {
        string root = TestHost.CdnWith("");
        string pathname = Path.Combine(TestHost.ShareRes(root), "filelist.txt");
        byte[] text = File.ReadAllBytes(pathname);
        // The filelist is gzipped in place under the same name, so the boot must recognise the
        // compressed form and unpack it.
        using (var zip = new GZipStream(File.Create(pathname), CompressionMode.Compress))
            zip.Write(text);
        TestHost.Reset(root);
        TestHost.Boot();

        Assert.True(TestHost.InGame);
    }

    [Fact]
    public void BadFilelistIsShownAndMarkedDirty()
    {
        string root = TestHost.CdnWith("");
        // A line without a version makes the whole parse fail, leaving the count at 0 and the
        // local filelist version at 0.
        File.AppendAllText(Path.Combine(TestHost.ShareRes(root), "filelist.txt"), "no_version_here\n");
        TestHost.Reset(root);
        TestHost.Boot();

        Assert.False(TestHost.InGame);
        Assert.Equal("parse filelist failed! has_error:True, count:0", App.BigLoadingMessage);
        Assert.Equal("0", AppLoader.local_version_info.GetFlistVer("share_res-filelist.txt"));
    }

    [Fact]
    public void FetchErrorsAreShown()
    {
        string root = TestHost.CdnWith("");
        // Deleting one listed file makes its fetch answer 404, which stops the stage with a
        // message naming that file.
        File.Delete(Path.Combine(TestHost.ShareRes(root), "prefab", "hero.ab"));
        TestHost.Reset(root);
        TestHost.Boot();
        Assert.False(TestHost.InGame);
        Assert.StartsWith("Can not load prefab/hero.ab: 404 Not Found", App.BigLoadingMessage);

        // With the filelist removed, the failure comes from the filelist fetch itself.
        File.Delete(Path.Combine(TestHost.ShareRes(root), "filelist.txt"));
        TestHost.Reset(root);
        TestHost.Boot();
        Assert.StartsWith("File list loading failed! 404 Not Found", App.BigLoadingMessage);
    }
}
