/*
 * Downloads a config text file at start-up, parses it as INI into the static cfgs, and then loads
 * the "Game" scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameConfigLoader : MonoBehaviour
{
    private const string res_url = "http://static.config-host.example/keep_ab/config.txt";

    public static Dictionary<string, string> cfgs;

    void Awake()
    {
        StartCoroutine(DoLoadConfig());
    }

    IEnumerator DoLoadConfig()
    {
        WWW www = new WWW(res_url);
        yield return www;

        // On a download error cfgs keeps its earlier value, null if it was never set, and the
        // scene still loads.
        if (string.IsNullOrEmpty(www.error))
        {
            cfgs = TextParser.ParseIni(www.text);
        }
        www.Dispose();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game");

    }
}
