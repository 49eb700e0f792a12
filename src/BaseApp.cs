/*
 * Static application hub. Init sets up the download, bundle and shader managers, TimeUtils and the
 * fps counter, then subscribes handlers to App's frame and lifecycle events. Each Update runs
 * CheckGC, advances time and fps, and saves prefs. Each LateUpdate drives AssetDestroyer and
 * AssetBundleManager, and OnGUI draws the version and fps label. _time_next_gc is shared by both
 * GC methods, and each pushes it 180 seconds ahead when it starts. ParseConfig separately resolves
 * per-channel "path,code_ver[,res_ver]" values by numeric id ranges.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using LuaInterface;
using Spark;
using UnityEngine;

public static class BaseApp
{
    public static FpsEx fps;
    public static bool is_app_pause = false; 
    public static event Action OnAppFocusPauseEvent;

    /// <summary>
    /// Starts at 0, so the first CheckGC after Time.time passes zero triggers a pass.
    /// </summary>
    static float _time_next_gc;

    static GUIStyle _ver_style;
    static string _fps_prefix;
    /// <summary>
    /// Unscaled bottom margin for the version label. DrawVersion scales it through GUIScale.Scale
    /// each frame.
    /// </summary>
    public static int VersionBottomSpace;

    public static bool DrawVersionEnabled = true;


    #region init

    /// <summary>
    /// The managers are set up before InitEventHandlers, because the subscribed Update and
    /// LateUpdate handlers call into them from the next frame on.
    /// </summary>
    internal static void Init()
    {
        Log.LogGameState("BaseApp.Init");

        if (Log.EnableGameState)
        {
            MySystemInfo.DumpAllInfo();
        }

        resource.DownloadManager.Init();
        resource.BundleManager.Init();
        resource.ShaderManager.Init();
        TimeUtils.Init();
        
        // 创建帧率计算对象
        fps = new FpsEx(150);

        InitEventHandlers();
    }

    #endregion

    #region -

    public static void CheckGC()
    {
        if (Time.time > _time_next_gc)
        {
            Task.Run(UnloadUnusedAndGC());
        }
    }

    /// <summary>
    /// Logs managed, allocated and reserved memory before and after a GC.Collect plus
    /// UnloadUnusedAssets, and yields until the unload operation finishes.
    /// </summary>
    public static IEnumerator UnloadUnusedAndGC()
    {
        float time_start = Time.time;

        // 无论成败, 每 3 分钟做一次
        int cd = 3 * 60;
        // The deadline is moved at the start, so a failed or slow pass still waits the full 3
        // minutes before CheckGC tries again.
        _time_next_gc = time_start + cd;

        StringBuilder sb = new StringBuilder();
        sb.Append("UnloadUnusedAndGC");
        sb.Append(GetMemoryInfo(", mem1:"));

        GC.Collect();

        AsyncOperation op = Resources.UnloadUnusedAssets();
        while (!op.isDone)
            yield return null;

        sb.Append(GetMemoryInfo(", mem2:"));
        sb.AppendFormat(", time:{0}", Time.time - time_start);
        Log.LogInfo(sb.ToString());
    }

    /// <summary>
    /// Same deadline reset and collection as UnloadUnusedAndGC, but the unload operation is started
    /// and not waited on, and nothing is logged.
    /// </summary>
    public static void UnloadUnusedAndGC_Fast()
    {
        float time_start = Time.time;

        // 无论成败, 每 3 分钟做一次
        int cd = 3 * 60;
        _time_next_gc = time_start + cd;

        GC.Collect();

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// All three figures are whole megabytes from integer division. For example, 52,428,800 managed
    /// bytes prints as 50, giving "prefix50,a/r".
    /// </summary>
    public static string GetMemoryInfo(string prefix)
    {
        int m = 1024 * 1024;
        return string.Format(
            "{0}{1},{2}/{3}", 
            prefix, GC.GetTotalMemory(false) / m, 
            (uint)Profiler.GetTotalAllocatedMemory() / m, 
            (uint)Profiler.GetTotalReservedMemory() / m);
    }

    #endregion

    #region -

    /// <summary>
    /// Each call adds another subscription to every App event.
    /// </summary>
    static void InitEventHandlers()
    {
        App.PrepUpdateEvent += OnPrepUpdate;
        App.UpdateEvent += OnUpdate;
        App.LateUpdateEvent += OnLateUpdate;
        App.OnGUIEvent += OnGUI;
        App.OnApplicationPauseEvent += OnAppPause;
        App.OnApplicationQuitEvent += OnAppQuit;
    }

    static void OnPrepUpdate()
    {
    }

    static void OnUpdate()
    {
        CheckGC();

        TimeUtils.UpdateFrame();
        fps.Update();

        MyPlayerPrefs.Save();
    }

    static void OnLateUpdate()
    {
        AssetDestroyer.Update();
        resource.AssetBundleManager.Update();
    }

    static void OnGUI()
    {
        DrawVersion();
    }

    /// <summary>
    /// Listeners get no arguments, so they read is_app_pause, which is set first, to learn the
    /// direction.
    /// </summary>
    static void OnAppPause(bool pause)
    {
        Log.LogInfo("OnAppPause, pause=" + pause);

        is_app_pause = pause;

        if(OnAppFocusPauseEvent != null)
            OnAppFocusPauseEvent();
    }

    static void OnAppQuit()
    {
        Log.LogInfo("OnAppQuit");

        // 先停止后台, ResPool.Clear 的时候会 gc, 但是可能下载队列会加新的, 导致 非常 慢
        resource.DownloadManager.CancelAll();

        // 在这里清除, 晚了函数不会调
        resource.AssetBundleManager.Clear();

        // 由于有的资源实例要 Update 阶段才会真正释放, 所以, 此处哪怕是在 App.UpdateEvent 挂接的事件
        // 都不会在逻辑结束前调用, 所以需要在这里手动调一次, 否则就会在关闭程序后, 进程依然存在, 不会退出
        AssetDestroyer.Update();

        // Prefs are saved last, after the bundle and asset cleanup above.
        MyPlayerPrefs.Save();
    }

    static void DrawVersion()
    {
        if (!DrawVersionEnabled)
        {
            // 不知道为什么, 只是取消了绘制, 在 iphone 上检测到鼠标 up 依然还是有 button pressed 弹框
            Color _cc = GUI.color;
            // The colour is cleared only around this invisible 10x10 box and then restored, so
            // other GUI drawing is unaffected.
            GUI.color = Color.clear;
            GUI.Box(new Rect(0, 0, 10, 10), string.Empty);
            GUI.color = _cc;
            return;
        }

        // The style and the prefix are built once on first draw and then reused. A later change to
        // the version text is not picked up.
        if(_ver_style == null)
        {
            _ver_style = new GUIStyle(App.skin.label);
            _ver_style.alignment = TextAnchor.LowerLeft;
        }
        if(_fps_prefix == null)
        {
            _fps_prefix = BuilderConfig.GetVersionAndLianYun() + ", fps:";
        }
        string txt = _fps_prefix + fps.Fps;

        int margin_bottom = GUIScale.Scale(VersionBottomSpace);

        // With LowerLeft alignment the text sits at the bottom-left of a rect that ends
        // margin_bottom above the screen bottom. For example, a 1080-high screen with a 40 margin
        // puts its baseline at y 1040.
        Rect r = new Rect(0, 0, Screen.width, Screen.height - margin_bottom);
        GUI.Label(r, txt, _ver_style);
    }

    #endregion

    #region ip

    /// <summary>
    /// Returns an empty string. LoadFileList passes this result to WWWLoaderEx as its backup
    /// address.
    /// </summary>
    public static string GetPlatform_ResIp()
    {
        string platform_path = string.Empty;

        return platform_path;
    }

    #endregion

    #region parse config

    // 解析分渠道的信息的匹配
    public static bool ParseConfig(Dictionary<string, string> dict, int id, out string out_path, out string out_code_ver, out string out_res_ver)
    {
        // Keys are "default", one id such as "5", or an inclusive range such as "3-8". Keys that
        // do not parse as ints are skipped, and the first match in dictionary order wins over
        // default. For example, id 5 with {"3-8":"p,1.2,7"} yields p, 1.2, 7, and
        // {"default":"q,2"} yields q, 2, "0". It returns false, with all outs left null, when
        // nothing matches and there is no default, or when the value has fewer than two parts.
        out_path = out_code_ver = out_res_ver = null;
        string dft_value = null;
        string found_value = null;
        foreach (var kv in dict)
        {
            string id_key = kv.Key;
            string id_val = kv.Value;
            if (id_key == "default")
            {
                dft_value = id_val;
                continue;
            }
            // Only the first dash splits the key. Text after it becomes the end id, which must
            // parse too or the key is ignored.
            int dash = id_key.IndexOf('-');
            string begin_txt, end_txt;
            if (dash >= 0)
            {
                begin_txt = id_key.Substring(0, dash);
                end_txt = id_key.Substring(dash + 1);
            }
            else
            {
                begin_txt = end_txt = id_key;
            }
            int begin_id, end_id;
            if (int.TryParse(begin_txt, out begin_id) && int.TryParse(end_txt, out end_id))
            {
                if (begin_id <= id && id <= end_id)
                {
                    found_value = id_val;
                    break;
                }
            }
        }

        string sel_val = found_value != null ? found_value : dft_value;
        if (sel_val == null)
        {
            return false;
        }

        string[] parts = sel_val.Split(',');
        if(parts.Length < 2)
        {
            return false;
        }

        out_path = parts[0];
        out_code_ver = parts[1];
        if(parts.Length > 2)
        {
            out_res_ver = parts[2];
        }
        else
        {
            out_res_ver = "0";
        }
        return true;
    }

    #endregion
}
