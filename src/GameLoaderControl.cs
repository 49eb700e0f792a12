/*
 * Runs the game's start-up sequence as coroutines on a Task. StartGame runs DoStart, which loads
 * the platform config into Config.cfgs and picks the language, then runs CheckDownloads. That
 * checks the app version against the config, showing a download dialog and stopping on a mismatch;
 * otherwise it loads the local and remote version files into AppLoader and starts BaseMain.
 * DownLoadGameBaseDll is a separate coroutine that finds, loads and caches the GameBase assembly
 * and then starts its type through _StartGameBase. Progress and errors reach the loading screen
 * through SetLoadingStatus.
 */
using System;
using System.Collections;
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Reflection;

public class GameLoaderControl
{
    /// <summary>
    /// Null after a passing check; otherwise the localized mismatch message, which CheckDownloads
    /// shows as the loading status before stopping.
    /// </summary>
    public string CheckVersionError { get; private set; }

    private Task _task = new Task(true);

    public GameLoaderControl()
    {
    }

    private void SetLoadingStatus(string msg)
    {
        App.BigLoadingMessage = msg;
    }

    public void StartGame()
    {
        _task.Start(DoStart());
    }


    private IEnumerator DoStart()
    {
        yield return Task.Call(LoadConfig());
        Log.LogInfo("LoadConfig Completed!");
        yield return Task.Call(CheckDownloads());
    }

    private IEnumerator CheckDownloads()
    {
        yield return Task.Call(CheckVersion());
        // A failed version check ends start-up here: the download dialog is already shown and
        // BaseMain is never created.
        if (CheckVersionError != null)
        {
            Log.LogInfo("Need force update!");
            SetLoadingStatus(CheckVersionError);
            yield break;
        }


        yield return Task.Call(LoadIniFiles());


        {
            BaseMain basemain = new BaseMain();
            basemain.Start();
        }
    }

    IEnumerator CheckVersion()
    {

        // Reset so that a result from an earlier call does not carry over into this one.
        CheckVersionError = null;
        VersionNum local_ver = new VersionNum(BuilderConfig.local_version);

        var config_dict = Config.cfgs;
        string app_id_and_os_name = BuilderConfig.GetAppId() + "-" + BuilderConfig.os_name;
        string ly_config_str;
        // Keys are tried in order and the first hit wins: ly_name_id, then GetVersionAndLianYun,
        // then app id plus OS name, e.g. app id "123" with os_name "android" gives "123-android".
        if (config_dict.TryGetValue(BuilderConfig.ly_name_id, out ly_config_str)
            || config_dict.TryGetValue(BuilderConfig.GetVersionAndLianYun(), out ly_config_str)
            || config_dict.TryGetValue(app_id_and_os_name, out ly_config_str))
        {
            // The entry is a URL-style parameter string; version, title, desc and url are each
            // optional, and a missing one stays null.
            Dictionary<string, string> ly_config = TextParser.ParseUrl(ly_config_str);
            string version_str;
            ly_config.TryGetValue("version", out version_str);

            string title_str;
            ly_config.TryGetValue("title", out title_str);
            string desc_str;
            ly_config.TryGetValue("desc", out desc_str);

            string url_str;
            ly_config.TryGetValue("url", out url_str);

            if (!string.IsNullOrEmpty(version_str))
            {
                VersionNum remote_ver = new VersionNum(version_str);
                // Any major/minor difference, whether local is older or newer, forces the download
                // dialog; an empty version skips the check entirely.
                if(!local_ver.IsMajorMinorEqual(remote_ver))
                {
                    CheckVersionError = string.Format(LocalLang.GetLang("err_version_imcompare"), local_ver, remote_ver);
                    ShowDownload(version_str, url_str, title_str, desc_str);
                    yield break;
                }
            }

        }
        else
        {
            // With no platform-specific entry, the fallback is oldest_version, and only builds
            // whose major/minor is lower are blocked.
            string version_str = ConfigFileUtils.GetOldestVersion(config_dict, "oldest_version");
            if (!string.IsNullOrEmpty(version_str))
            {
                VersionNum remote_ver = new VersionNum(version_str);

                if (local_ver.IsMajorMinorLess(remote_ver))
                {
                    // The dialog offers default_version for download, while the message still
                    // names the oldest_version that failed the check.
                    version_str = ConfigFileUtils.GetOldestVersion(config_dict, "default_version");
                    CheckVersionError = string.Format(LocalLang.GetLang("err_version_imcompare"), local_ver, remote_ver);
                    ShowDownload(version_str);
                }
            }
        }
    }


    /// <summary>
    /// Fills in defaults, then shows a download dialog whose callback keeps reopening it until the
    /// user picks download.
    /// </summary>
    public void ShowDownload(string ver, string url = null, string title = null, string desc = null)
    {
        if (url == null)
        {
            // With no url, one is built from the binary name for ver under the bin folder of
            // res_url.
            url = Config.res_url + "bin/" + BuilderConfig.GetAppBinName(ver);
        }
        else if (url.StartsWith("./"))
        {
            // A relative "./" url is moved under bin: "./game.apk" becomes res_url +
            // "bin/game.apk", since Substring(1) drops only the dot.
            url = Config.res_url + "bin" + url.Substring(1);
        }

        if (title == null)
        {
            title = LocalLang.GetLang("txt_new_app_title");
        }
        if(desc == null)
        {
            desc = LocalLang.GetLang("txt_new_app_desc");
        }
        string okTxt = LocalLang.GetLang("btn_download");
        string cancelTxt = LocalLang.GetLang("btn_exit");

        Log.LogInfo("GameLoaderControl call ShowDialog");
        EasySDK.EasyTools.ShowDialog(true, title, desc, okTxt, cancelTxt,
            (t1) =>
            {
                // Download opens the link and quits the app; any other result reopens the same
                // dialog with the already resolved values.
                if(t1 == "ok")
                {
                    Application.OpenURL(url);
                    Application.Quit();
                }
                else
                {
                    ShowDownload(ver, url, title, desc);
                }
            });
    }

    private IEnumerator LoadIniFiles()
    {
        Log.LogInfo("load and init local and remote versions!");
        string base_path = App.GetLocalSavePath();
        // Stored in AppLoader as shared state, so later steps such as DownLoadGameBaseDll read the
        // same version objects.
        LocalIniFile local_vi = AppLoader.local_version_info = new LocalIniFile();
        string local_fname = Path.Combine(base_path, "version.txt");

        Log.LogInfo("load local version:{0}", local_fname);

        // A failing local load is logged and ends this step before the remote version info is
        // loaded.
        try
        {
            local_vi.Load(local_fname);
        }
        catch(Exception e)
        {
            Log.LogInfo("load local version info failed, " + e.Message);
            yield break;
        }

        RemoteIniFile remote_vi1 = AppLoader.remote_version_info1 = new RemoteIniFile();
        remote_vi1.Load(Config.ShareAssetPath, Config.cfgs);

        foreach (var pair in remote_vi1._dict)
        {
            Log.LogInfo(pair.Key + " remote version " + pair.Value);
        }
    }

    IEnumerator DownLoadGameBaseDll()
    {
        Log.LogInfo("Start DownLoad gamebase dll!");
        string dat_name = "GameBase.dll.gz";
        string base_type_name = "BaseMain";

        // If BaseMain can already be resolved by name, no assembly is loaded and the type is
        // started directly.
        Type base_type = Type.GetType(base_type_name);
        LocalIniFile local_vi = AppLoader.local_version_info;
        RemoteIniFile remote_vi1 = AppLoader.remote_version_info1;
        string base_path = App.GetLocalSavePath();

        if (base_type == null)
        {
            string dll_name = dat_name.Replace(".gz", "");
            string symbol_name = dll_name + ".mdb";

            DataFile df = new DataFile();

            Action on_init_ok = null;
            string save_dll_version = null;
            bool loaded = false;

            // Sources are tried in order until one loads: an uncompressed dll from the working
            // directory in the editor when _use_local_dll_base is set (with its .mdb symbols if
            // present), then an uncompressed dll in the save path while the profiler runs, then
            // the cached or downloaded .gz archive.
            if (!loaded && Application.isEditor
                && App.config._use_local_dll_base && File.Exists(dll_name))
            {
                Log.LogGameState("load editor dll: {0}", dll_name);
                byte[] bytes = File.ReadAllBytes(dll_name);
                df.AddData(dll_name, bytes);
                if (File.Exists(symbol_name))
                {
                    Log.LogGameState("load editor symbol: {0}", symbol_name);
                    bytes = File.ReadAllBytes(symbol_name);
                    df.AddData(symbol_name, bytes);
                }
                loaded = true;
            }
            if (!loaded && Profiler.enabled)
            {
                string fname = Path.Combine(App.GetLocalSavePath(), dll_name);
                if (File.Exists(fname))
                {
                    Log.LogGameState("load local-profile dll: {0}", fname);
                    byte[] bytes = File.ReadAllBytes(fname);
                    df.AddData(dll_name, bytes);
                    loaded = true;
                }
            }
            if (!loaded)
            {
                byte[] bytes = null;

                //获取remote_ver
                string remote_version_num = remote_vi1.GetDllVer();
                string local_version_num = local_vi.GetDllVer();

                // The cached archive is reused only when the local version is non-null and equals
                // the remote one; otherwise it is fetched from the versioned URL.
                string local_dat_fname = Path.Combine(base_path, dat_name);
                Log.LogInfo("use www, remote_version:{0}, local_version:{1}, dat_fname:{2}", remote_version_num, local_version_num, dat_name);

                // 使用最新版本的dll
                if (File.Exists(local_dat_fname) && 
                    local_version_num != null &&
                    local_version_num == remote_version_num)
                {
                    // 本地dat文件
                    Log.LogInfo("load local dat:{0}", local_dat_fname);
                    bytes = File.ReadAllBytes(local_dat_fname);
                }
                else
                {
                    string remote_path = Config.ShareAssetbundlesUrl;
                    string rel_pathname = "share_data/plugins/" + dat_name;
                    string url = WWWLoader.GetVersionedUrl(remote_path, rel_pathname, remote_version_num);

                    WWWLoader www = new WWWLoader(url, 0, null);
                    Log.LogInfo("load remote dat:{0}", url);
                    while (!www.IsDone)
                    {
                        yield return null;
                    }
                    if (www.HasError)
                    {
                        SetLoadingStatus("load www failed:" + rel_pathname);
                        www.Dispose();
                        yield break;
                    }

                    bytes = www.Bytes;
                    www.Dispose();
                    // 保存到本地
                    var ori_bytes = bytes;
                    // ori_bytes keeps the compressed download because bytes is replaced by
                    // decompressed data below; saving it and recording the version are deferred
                    // into on_init_ok, which runs only after the type has loaded.
                    on_init_ok = () =>
                    {
                        Log.LogInfo("save lcoal dat, fname:{0}", local_dat_fname);
                        ZipUtils.DecompressFast(bytes);
                        File.WriteAllBytes(local_dat_fname, ori_bytes);
                        local_vi.SetDllVer(remote_version_num);
                    };
                }

                try
                {
                    // Two decompression passes produce the dll bytes; a failure in either stops
                    // start-up with a status message.
                    bytes = ZipUtils.DecompressFast(bytes);
                    var bytes2 = ZipUtils.Decompress(bytes);
                    df.AddData(dll_name, bytes2);
                }
                catch (Exception)
                {
                    SetLoadingStatus("Decompress GameBase Failed!");
                    yield break;
                }
                save_dll_version = remote_version_num;
                loaded = true;
            }

            Log.LogInfo("load assembly");

            SetLoadingStatus(LocalLang.GetLang("stat_init_gamebase"));

            try
            {
                // The stored dll version becomes "0" before loading, so if loading fails the cache
                // no longer matches the remote version and is fetched again on the next run; the
                // editor and profiler sources leave save_dll_version null, so for them it stays
                // "0".
                local_vi.SetDllVer("0");
            }
            catch (Exception e)
            {
                Log.LogInfo("down load gameball dll has excetion: " + e.Message);
                yield break;
            }



            // 从内存加载ab,再加载类型
            Assembly asm = null;
            try
            {
                byte[] bytes_asm = df.GetData2(dll_name);
                byte[] bytes_symbol = df.GetData2(symbol_name);

                // The assembly is loaded from memory; errors are only logged here, and a missing
                // type is caught by the check below.
                asm = Assembly.Load(bytes_asm, bytes_symbol);
                base_type = asm.GetType(base_type_name);
            }
            catch (Exception e)
            {
                
                Log.LogError(e.Message);
            }

            if (base_type == null)
            {
                SetLoadingStatus("Cant load type:" + base_type_name);
                Log.LogInfo("Cant load type:" + base_type_name);
                yield break;
            }

            // 保存版本
            if (save_dll_version != null)
                local_vi.SetDllVer(save_dll_version);


            if(on_init_ok != null)
            {
                on_init_ok();
                on_init_ok = null;
            }
        }

        yield return Task.Call(_StartGameBase(base_type));
    }

    private IEnumerator LoadConfig()
    {
        // Saved preferences are loaded first, and LocalConfig can then replace res_url before
        // ServerVersionConfigUrl is read.
        string pathname = Path.Combine(App.GetPersistentPath(), "prefs.ini");
        MyPlayerPrefs.Load(pathname);

        if(LocalConfig.use_local_res_url)
        {
            Config.res_url = LocalConfig.res_url;
        }
        string cfg_url = Config.ServerVersionConfigUrl;

        Log.LogInfo("cfg_url:{0}", cfg_url);
        cfg_url = WWWLoader.GetVersionedUrl(cfg_url);

        WWWLoader loader = new WWWLoader(cfg_url);
        Log.LogInfo("load config, url:{0}", cfg_url);
        while (!loader.IsDone)
            yield return null;

        // On error Config.cfgs is not replaced and no language data is loaded.
        if (loader.HasError)
        {
            Log.LogInfo("cant load config_str: " + loader.Error);
            loader.Dispose();
            yield break;
        }

        //所有的配置
        Config.cfgs = TextParser.ParseIni(loader.Text, null, ':');
        Log.LogInfo("_LoadPlatformConfig, count:{0}, text:\n{1}", Config.cfgs.Count, loader.Text);
        loader.Dispose();
        // The language is chosen from the newly parsed config and written to BuilderConfig before
        // LocalLang.Load runs.
        InitLangConfig();
        LocalLang.Load();

    }


    void InitLangConfig()
    {
        string lang_id = BuilderConfig.lang_id;
        // With _use_last_loc_lang set, a saved non-empty language overrides the build language.
        if (App.config._use_last_loc_lang)
        {
            string last_lang = App.LoadLangConfig();
            if (!string.IsNullOrEmpty(last_lang) && last_lang != lang_id)
            {
                lang_id = last_lang;
                Log.LogInfo("  load last config, last_lang_id:{0}", last_lang);
            }
        }


        string value;
        string area_id = BuilderConfig.area_id;
        string key = area_id + "-langs";
        // The "<area_id>-langs" entry lists allowed languages, and one outside the list falls back
        // to the first, e.g. list "en,fr" with lang "de" gives "en".
        if (Config.cfgs.TryGetValue(key, out value))
        {
            string[] langs = value.Split(',');
            if (langs.Length > 0 && Array.IndexOf(langs, lang_id) < 0)
            {
                Log.LogError("  platform-config not support lang:{0}", lang_id);
                lang_id = langs[0];
            }
        }


        Log.LogInfo("_InitLangConfig, area_id:{0}, langs:{1}, lang_id:{2}=>{3}", area_id, value, BuilderConfig.lang_id, lang_id);
        BuilderConfig.lang_id = lang_id;
    }

    IEnumerator _StartGameBase(Type base_type)
    {
        // Waits one frame before creating the plugin.
        yield return null;
        try
        {
            // A type that is not an IGamePlugin makes the as-cast null, and that failure, like any
            // exception from Start, is logged rather than rethrown.
            IGamePlugin gamebase = Activator.CreateInstance(base_type) as IGamePlugin;
            gamebase.Start();
        }
        catch (Exception e)
        {
            Log.LogError(e.ToString());
        }
    }
}
