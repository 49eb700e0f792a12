using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using Spark;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the engine's part for the tests: a new player with its own persistent folder, the web
// root, frames, and what the log and the screen showed.
static class TestHost
{
    public static readonly string Cdn = FindCdn();
    public static StringWriter Out;
    public static List<string> Seen = new List<string>();

    static string FindCdn()
    {
        string dir = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "stubs", "cdn")))
            dir = Path.GetDirectoryName(dir.TrimEnd('/'));
        return Path.Combine(dir, "stubs", "cdn");
    }

    public static string Log { get { return Out.ToString(); } }

    public static bool InGame { get { return SceneManager.GetActiveScene().name == "Game"; } }

    // A new player: no objects, no handlers on App's events, the game's static state as at start.
    public static void Reset(string web_root = null, string stdin = "")
    {
        Host.Reset();
        foreach (EventInfo e in typeof(App).GetEvents())
            typeof(App).GetField(e.Name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        SceneManager.LoadScene("Loader");
        ReflectionUtils2.GetStaticField<List<Task>>(typeof(Task), "_running", null).Clear();
        Config.cfgs = null;
        BuilderConfig.lang_id = "en";
        App.BigLoadingMessage = null;
        BaseMM.big_loading.SetLoadingTitle(null);
        ReflectionUtils2.GetStaticField<HashSet<string>>(typeof(LoadDataState), "_load_data_state", null).Clear();
        ReflectionUtils2.GetStaticField<Dictionary<string, byte[]>>(typeof(SparkLua), "_luas", null).Clear();
        Application.streamingAssetsPath = Path.Combine(Cdn, "..", "..", "src", "StreamingAssets");
        Application.persistentDataPath = NewFolder();
        Environment.SetEnvironmentVariable(WWW.WebRootVariable, web_root ?? Cdn);
        Out = new StringWriter();
        Console.SetOut(Out);
        Console.SetIn(new StringReader(stdin));
        Seen.Clear();
    }

    public static string NewFolder()
    {
        return Directory.CreateTempSubdirectory("gamebase").FullName;
    }

    // A copy of the server's content, with lines added to config.txt.
    public static string CdnWith(string config_lines)
    {
        string root = NewFolder();
        foreach (string f in Directory.GetFiles(Cdn, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(root, Path.GetRelativePath(Cdn, f));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to);
        }
        File.AppendAllText(Path.Combine(root, "keep_ab", "config.txt"), config_lines + "\n");
        return root;
    }

    public static string ShareRes(string root)
    {
        return Path.Combine(root, "keep_ab", "share_res");
    }

    public static void Frames(Func<bool> until, int max = 200)
    {
        for (int i = 0; i < max && !until(); i++)
        {
            Host.Frame();
            Thread.Sleep(1);
            Seen.AddRange(GUI.drawn);
        }
    }

    // Starts the app as the engine does: frames until scene "Game" or until the app quits.
    public static void Boot()
    {
        new GameObject("App").AddComponent<App>();
        Frames(() => InGame || Host.quit);
    }
}
