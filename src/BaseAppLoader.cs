/*
 * Runs the startup resource loading. InitCache picks a filelist bundled in streaming assets and
 * seeds CacheManager. UpdateShareAssets fetches the shared filelist, reusing a local copy when its
 * recorded version matches the remote one, then parses it and installs it into FileManager and
 * CacheManager. It then downloads missing files through CheckLostRes, sets InitSharedAssetsOK, and
 * queues shared data for parsing. LoadFileList reports back only through _loaded_filelist and
 * _filelist_error, which callers read after waiting on it. Non-bundle data is parsed on one
 * ParseDataThread, and a state marker queued last marks the stage in LoadDataState.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

using LuaInterface;
using Spark;
using UnityEngine;

using resource;

public static class BaseAppLoader
{
    #region static member

    public static bool use_new_filelist = false;

    #endregion

    #region 缓存

    /// <summary>
    /// The filelist names are tried in order, the fallback "filelist.txt" last. The first file
    /// that reads successfully stops the loop even if it is empty.
    /// </summary>
    internal static IEnumerator InitCache()
    {
        string local_version = BuilderConfig.local_version;
        string basepath = GetLocalAssetsPath();
        Log.LogInfo("InitCache, local_version:{0}, basepath:{1}", local_version, basepath);

        int flist_tex_quality = 0;

        // filelist.txt 放在 streamingAssetsPath 里面

        Dictionary<string, resource.FileInfo> flist_data = null;
        // "filelist.txt" is appended only if neither numbered name already equals it, so no file
        // is tried twice.
        string fname1 = FileList.GetFilename(1);
        string fname2 = FileList.GetFilename(2);
        string fname3 = "filelist.txt";
        List<string> fnames = new List<string> { fname1, fname2 };
        if (!fnames.Contains(fname3))
            fnames.Add(fname3);
        for (int i = 0; i < fnames.Count; i++)
        {
            string fname = fnames[i];
            string url = basepath + fname;
            if (FileManager.IsFileExist(url, fname))
            {
                var bytes = FileManager.ReadAllBytes(url, fname);
                Log.LogGameState("try-load, fname:{0}, url:{1}, bytes:{2}", fname, url, bytes != null ? bytes.Length : 0);

                if (bytes != null)
                {
                    string filelist_txt = Encoding.UTF8.GetString(bytes);
                    flist_data = FileListUtils.ParseFilelist(basepath, filelist_txt);
                    if (flist_data.Count == 0)
                    {
                        Log.LogError("load local filelist, empty! fname:{0}", fname);
                    }
                    else
                    {
                        // The quality follows the list position: the first name gives 1, the
                        // second gives 2, and the fallback gives 0. An empty parse logs an error
                        // and leaves the quality at 0.
                        if (i < 2)
                            flist_tex_quality = i + 1;
                        else
                            flist_tex_quality = 0;

                        Log.LogGameState("load local filelist, fname:{0}, count:{1}, tex_quality:{2}", fname, flist_data.Count, flist_tex_quality);
                    }
                    break;
                }
            }
        }
        bool has_install_assets = false;
        if (flist_data != null)
        {
            string key = "full_app_ver";
            string val = MyPlayerPrefs.GetString(key);
            // The stored "full_app_ver" is compared with the build's local version and
            // overwritten, so this branch runs once per new local version and only when a local
            // filelist loaded.
            if (val != local_version)
            {
                Log.LogGameState("init full app");
                has_install_assets = true;

                MyPlayerPrefs.SetString(key, local_version);

                Log.LogGameState("init full app done");
            }
        }

        if (has_install_assets && flist_tex_quality != 0)
        {
        }

        // The cache is initialised before the bundled filelist is attached as its extra list.
        CacheManager.InitCache();

        if (flist_data != null)
        {
            CacheManager.SetExtraFilelist(flist_data);
        }

        Log.LogGameState("InitCache, done!");
        yield break;
    }

    static string GetLocalAssetsPath()
    {
        string path = Path.Combine(Application.streamingAssetsPath, "local_assets/");
        if (!path.Contains("://"))
        {
                path = "file:///" + path;
        }
        return path;
    }

    #endregion

    #region -

    /// <summary>
    /// Records version "0" under the key "type-filename", so the next LoadFileList using that key
    /// downloads again unless the remote version is also "0".
    /// </summary>
    static void SetFileListDirty(string type)
    {
        string fname = FileList.Filename;
        string key = type + "-" + fname;
        LocalIniFile local_vi = AppLoader.local_version_info;
        local_vi.SetFlistVer(key, "0");
    }

    /// <summary>
    /// On entry both result statics are cleared. On success _loaded_filelist holds the text; on a
    /// download failure it stays null and _filelist_error holds the detail. raise_error affects
    /// only whether the failure is logged.
    /// </summary>
    static IEnumerator LoadFileList(RemoteIniFile remote_vi, string dir_name, bool raise_error)
    {
        _loaded_filelist = null;
        _filelist_error = null;

        string fname = FileList.Filename;
        LocalIniFile local_vi = AppLoader.local_version_info;
        string local_filelist_name = dir_name + "-" + fname;

        Log.LogInfo("LoadFileList, local_filelist_name: " + local_filelist_name);

        string local_cache_path = CacheManager.GetAssetPath();

        string local_filelist_pathname = Path.Combine(local_cache_path, local_filelist_name);
        string remote_version_num = remote_vi.GetFlistVer();
        string local_version_num = local_vi.GetFlistVer(local_filelist_name);

        if (Application.isEditor)
        {
            Log.LogGameState("编辑器模式, 重新下载 filelist");
            // Clearing the local version makes the cache test below fail, so the editor always
            // downloads.
            local_version_num = null;
        }

        Log.LogInfo("LoadFileList, dir:{0}, fname:{1}, local_version:{2}, remote_version:{3}",
            dir_name, fname, local_version_num, remote_version_num);

        string filelist_data = null;
        // The cached copy is used only when the file exists and its recorded version equals the
        // remote one. Any mismatch, including a missing record, downloads again.
        if (File.Exists(local_filelist_pathname) && local_version_num != null && local_version_num == remote_version_num)
        {
            Log.LogInfo("Load local filelist, pathname:{0}", local_filelist_pathname);
            filelist_data = File.ReadAllText(local_filelist_pathname);
        }
        else
        {
            string basepath = Config.PrivateAssetbundlesUrl(dir_name);
            string url = WWWLoaderEx.GetVersionedUrl(basepath, fname, remote_version_num);
            string backup_ip = BaseApp.GetPlatform_ResIp();
            Log.LogInfo("Load remote filelist, url:{0}", url);
            WWWLoaderEx loader = new WWWLoaderEx(url, 0, backup_ip);
            while (!loader.IsDone)
                yield return null;

            if (loader.HasError)
            {
                if (raise_error)
                {
                    Log.LogError("Can not load filelist, url:{0}, error:{1}", url, loader.Error);
                }
                _filelist_error = loader.DetailError;
                loader.Dispose();
                yield break;
            }

            Log.LogInfo("Load complete, save filelist & version, pathname:{0}", local_filelist_pathname);

            // 支持压缩后的 filelist

            filelist_data = DecompressFilelist(loader);
            loader.Dispose();
            // The file is written before its version is recorded, so a failed write does not leave
            // a version entry pointing at stale text.
            File.WriteAllText(local_filelist_pathname, filelist_data);
            local_vi.SetFlistVer(local_filelist_name, remote_version_num);
        }

        _loaded_filelist = filelist_data;
    }

    /// <summary>
    /// Treats the payload as compressed when any of its first 1024 bytes (fewer if shorter) is
    /// outside printable ASCII 32 to 126 other than CR or LF. Otherwise the bytes are decoded as
    /// UTF-8 text directly.
    /// </summary>
    static string DecompressFilelist(WWWLoaderEx loader)
    {
        byte[] bytes = loader.Bytes;
        bool need_decompress = false;

        int n = Mathf.Min(1024, bytes.Length);
        for (int i = 0; i < n; i++)
        {
            byte b = bytes[i];
            if (b == '\r' || b == '\n')
                continue;
            if (b >= 32 && b <= 126)
                continue;
            need_decompress = true;
            break;
        }

        if (need_decompress)
        {
            bytes = ZipUtils.Decompress2(bytes);
        }
        string filelist_data = Encoding.UTF8.GetString(bytes);
        return filelist_data;
    }

    static string _loaded_filelist;
    static string _filelist_error;

    #endregion

    #region parse data

    /// <summary>
    /// Downloads the named files. Asset bundles go to parse_asset as each completes, and other
    /// files are queued on the parse thread for parse_data. Once every download is done, the state
    /// name is queued after them.
    /// </summary>
    public static IEnumerator LoadAndParseDatas(
        List<string> names, 
        ParseDataHandler parse_data, 
        ParseAssetHandler parse_asset, 
        string state)
    {
        Log.LogGameState("LoadAndParseDatas, state:{0}, names:{1}", state, StringUtils.FormatList(names));

        // Created once and reused by every later call, so all data parsing shares one worker and
        // one queue.
        if (_parse_thread == null)
            _parse_thread = new ParseDataThread();

        // 由于要保证解析顺序, 而下载多文件大约是 20-30 个/秒, 所以必须分开处理
        ItemLoadedCallback on_load_completed = delegate(DownloadItem item)
        {
            if (item.IsAssetBundle)
            {
                Log.LogGameState("parse item:" + item.BaseName);

                // 在主线程加载, 避免多线程宕机
                parse_asset(item);
            }
            else
            {
                // Items join the worker's queue in the order their completion callbacks fire, and
                // the worker runs them in that order.
                _parse_thread.Add(item.RelPathname, item.Bytes, parse_data);
            }
        };

        // 获取最终的待下载项目的列表
        List<DownloadItem> items = new List<DownloadItem>();
        foreach (string name in names)
        {
            DownloadItem item = DownloadManager.GetDownload(name);
            item.SetCallback(on_load_completed);
            items.Add(item);
        }

        // 等待列表中的下载项目下载完毕, 此后项目解析有单独的线程处理
        while(!DownloadHelper.IsAllDone(items))
        {
            // 不挂起太快了, 会出问题
            yield return 100;
        }

        // Queued after every data item from this call, this marker reaches _SetParseState only
        // after those items were handled, whether they succeeded or failed.
        _parse_thread.Add(state, null, _SetParseState);
    }

    static void _SetParseState(string name, byte[] data)
    {
        LoadDataState.SetLoaded(name);
    }

    #endregion

    #region check

    public static bool CheckResHasError = false;

    /// <summary>
    /// Starts a CacheLoader for the files CacheManager reports missing at res_ver2 and shows its
    /// progress. It keeps polling until the loader is done. Any error shown along the way sets
    /// CheckResHasError, which UpdateShareAssets checks afterwards.
    /// </summary>
    static IEnumerator CheckLostRes(string res_ver, uint res_ver2)
    {
        CheckResHasError = false;
        Log.LogInfo("CheckLostRes, res_ver:{0}=>{1}", res_ver, res_ver2);

        var lost_list = CacheManager.GetLostedFiles(res_ver2);
        CacheLoader loader = new CacheLoader();
        loader.Init(lost_list);
        Task.Run(loader.Load2Cache());

        ProgressFormater formater = delegate (float cur, float max)
        {
            // Byte counts become megabytes. For example, cur 5,242,880 and max 20,971,520 show
            // "5.00/20.00M (25.00%)", and app-store builds show only "(25.00%)".
            cur = cur / 1024 / 1024;
            max = max / 1024 / 1024;
            float p = cur * 100 / max;
            if (BuilderConfig.is_app_store)
            {
                return string.Format("({0:N2}%)", p);
            }
            else if (BuilderConfig.lang_id == "cn1")
            {
                return string.Format("{0:N2}/{1:N2}兆 ({2:N2}%)", cur, max, p);
            }
            else
            {
                return string.Format("{0:N2}/{1:N2}M ({2:N2}%)", cur, max, p);
            }
        };

        BaseMM.big_loading.SetProgress(loader, formater);

        while (!loader.IsDone)
        {
            yield return null;

            if (loader.HasError)
            {
                BaseMM.big_loading.SetErrorTitle(loader.LastError);
                CheckResHasError = true;
            }
        }

        // Progress is detached once the loader is done, whether or not it reported errors.
        BaseMM.big_loading.SetProgress(null, null);

        Log.LogGameState("CheckLostRes Done, size:{0:N0}, max:{1:N0}", 
            Caching.spaceOccupied, Caching.maximumAvailableDiskSpace);
    }

    #endregion
    
    #region SharedAssets

    internal static bool InitSharedAssetsOK
    {
        get;
        private set;
    }

    /// <summary>
    /// Steps run in a fixed order: load the filelist text, parse it, install it, fetch missing
    /// files, set the OK flag, then queue shared data. Any failure before the flag shows an error
    /// title and stops there.
    /// </summary>
    internal static IEnumerator UpdateShareAssets(string res_ver)
    {
        var res_ver2 = FileListUtils.ParseVer(res_ver);
        Log.LogInfo("UpdateShareAssets, res_ver:{0}=>{1}", res_ver, res_ver2);

        InitSharedAssetsOK = false;

        share_dir = Config.ShareAssetPath;
        remote_version_info1 = AppLoader.remote_version_info1;

        Log.LogInfo("use_new_filelist:{0}, share_dir:{1}", use_new_filelist, share_dir);

        BaseMM.big_loading.SetLoadingTitle(LocalLang.GetLang("stat_load_filelist"));

        // _loaded_filelist is only meaningful after this wait, because LoadFileList returns its
        // result through that static.
        yield return Task.Call(LoadFileList(remote_version_info1, share_dir, true));

        if (_loaded_filelist == null)
        {
            BaseMM.big_loading.SetErrorTitle("File list loading failed! " + _filelist_error);
            yield break;
        }

        Log.LogInfo("parse filelist, share_dir:{0}", share_dir);
        FileList flist = new FileList();

        string basepath = Config.PrivateAssetbundlesUrl(share_dir);

        yield return Task.Call(flist.Parse(basepath, _loaded_filelist));

        Log.LogInfo("ParseFileList, share_dir:{0}, has_eror:{1}, count:{2}", share_dir, flist.HasError, flist.Count);
        if (flist.HasError || flist.Count == 0)
        {
            BaseMM.big_loading.SetErrorTitle("parse filelist failed! has_error:" + flist.HasError + ", count:" + flist.Count);
            // The filelist is marked stale on a parse failure so the next attempt downloads it
            // again instead of reusing the saved copy.
            SetFileListDirty("share_res");
            yield break;
        }

        // The entry is removed before the list reaches FileManager and CacheManager, so neither of
        // them sees that file.
        flist.Remove("share_data/plugins/GameBase.dll.gz");    // 注意这里要使用相对路径
        _share_filelist = flist;

        // 设置 filelist, 在 AssetBundleHelper 里面会用到
        FileManager.SetFilelist(flist);

        CacheManager.BuildCacheList(flist.rel_pathname_map);

        BaseMM.big_loading.SetLoadingTitle(LocalLang.GetLang("stat_check_res_update"));

        yield return Task.Call(CheckLostRes(res_ver, res_ver2));
        if (CheckResHasError)
            yield break;

        // 到此, 算是份资源包下载完成了, 可以给个标志了
        InitSharedAssetsOK = true;

        yield return Task.Call(LoadLuas());
    }

    /// <summary>
    /// Loads every file under "shaders/" and registers its main Shader asset. Failed downloads are
    /// skipped without a log. Unload(false) frees each bundle while keeping the loaded shader
    /// alive.
    /// </summary>
    public static IEnumerator LoadExtraShaders()
    {
        var _fl = resource.FileManager.GetFileList();
        foreach (var _fi in _fl.FindFiles("shaders/"))
        {
            WWWLoaderEx loader = new WWWLoaderEx(_fi.GetDownloadUrl(), 0, null);
            while (!loader.IsDone)
                yield return null;

            if (!loader.HasError)
            {
                Shader sdr = loader.www.assetBundle.mainAsset as Shader;
                if (sdr != null)
                {
                    resource.ShaderManager.Add(sdr);
                }
                loader.www.assetBundle.Unload(false);
            }
            loader.Dispose();
        }

        FixUIShader("s_DefaultUI_Stencil", "UI/Default", "Default UI Stencil");
    }

    /// <summary>
    /// Builds a material from the named shader and stores it in a non-public static field of
    /// UnityEngine.UI.Graphic through reflection. HideFlags.DontSave also keeps the material from
    /// being freed by the periodic UnloadUnusedAssets.
    /// </summary>
    static void FixUIShader(string var_name, string sdr_name, string mat_name)
    {
        var _sdr = resource.ShaderManager.Find(sdr_name);
        var _mat = new Material(_sdr);
        _mat.hideFlags = HideFlags.DontSave;
        _mat.name = mat_name;
        Type _t = typeof(UnityEngine.UI.Graphic);
        var _field = _t.GetField(var_name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        _field.SetValue(null, _mat);
    }

    static IEnumerator LoadLuas()
    {
        yield return Task.Call(LoadAndParseDatas(
            GetShareDataNames(), ParseShareData, ParseShareAsset, LoadDataState.ShareAssets));
    }

    static void ParseShareAsset(DownloadItem item)
    {
    }

    /// <summary>
    /// Runs on the parse thread, not the main thread. Each entry is decompressed before it is
    /// handed to SparkLua under its relative path.
    /// </summary>
    static void ParseShareData(string name, byte[] data)
    {
        // 所有的内部共享资源, 都该是必须解压后使用的
        byte[] bytes = ZipUtils.Decompress2(data);

        SparkLua.AddLua(name, bytes);
    }

    /// <summary>
    /// Entries under "share_data/lang/" and "share_data/ui/" are left out of the startup data set.
    /// </summary>
    static List<string> GetShareDataNames()
    {
        List<string> names = new List<string>();
        var flist = resource.FileManager.GetFileList();
        foreach (var fi in flist.FindFiles("data/"))
        {
            if (fi.rel_pathname.StartsWith("share_data/lang/") ||
                fi.rel_pathname.StartsWith("share_data/ui/"))
            {
                continue;
            }

            names.Add(fi.rel_pathname);
        }

        return names;
    }

    public static string share_dir;
    public static RemoteIniFile remote_version_info1;

    static bool has_confirm_update_res;
    static FileList _share_filelist;

    #endregion

    #region private_assets

    public static string private_dir;
    public static RemoteIniFile remote_version_info2;

    static ParseDataThread _parse_thread;

    #endregion
}
