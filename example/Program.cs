// The host's part, as the engine plays it: the paths, the web root (stubs/cdn, unless
// UNITY_WEB_ROOT is set), one GameObject with App (or, given its name, GameConfigLoader), and
// frames until scene "Game" is active or the app quits. What the screen shows is printed when it
// changes; the log goes to the console as it is written.
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static void Main(string[] args)
    {
        string root = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(root, "stubs", "cdn")))
            root = Path.GetDirectoryName(root.TrimEnd('/'));

        Application.streamingAssetsPath = Path.Combine(root, "src", "StreamingAssets");
        Application.persistentDataPath = Path.Combine(AppContext.BaseDirectory, "persistent");
        Directory.CreateDirectory(Application.persistentDataPath);
        if (Environment.GetEnvironmentVariable(WWW.WebRootVariable) == null)
            Environment.SetEnvironmentVariable(WWW.WebRootVariable, Path.Combine(root, "stubs", "cdn"));

        GameObject go = new GameObject("App");
        if (args.Length > 0 && args[0] == "GameConfigLoader")
            go.AddComponent<GameConfigLoader>();
        else
            go.AddComponent<App>();

        string screen = "";
        for (int frame = 0; frame < 600 && !Host.quit; frame++)
        {
            bool game = SceneManager.GetActiveScene().name == "Game";
            Host.Frame();
            Thread.Sleep(1);
            string now = string.Join("\n", GUI.drawn);
            if (now != screen)
                Console.WriteLine("[screen] " + now.Replace("\n", "\n[screen] "));
            screen = now;
            if (game)
                break;
        }
        Console.WriteLine("[scene] " + SceneManager.GetActiveScene().name);
        if (args.Length > 0 && args[0] == "GameConfigLoader")
            Console.WriteLine("[GameConfigLoader.cfgs] " + (GameConfigLoader.cfgs == null ? "unset" : string.Join(", ", GameConfigLoader.cfgs.Keys)));
        Environment.Exit(0);
    }
}
