using System;
using UnityEngine;

/// <summary>
/// The start: the one behaviour the engine runs. It keeps itself across scenes, starts the loader,
/// and hands the engine's messages on as events, stepping the tasks between PrepUpdateEvent and
/// UpdateEvent.
/// </summary>
public class App : MonoBehaviour
{
    public class AppConfig
    {
        public bool _use_local_dll_base = false;
        public bool _use_last_loc_lang = true;
    }

    public static GUISkin skin = new GUISkin();
    public static AppConfig config = new AppConfig();
    public static string BigLoadingMessage;

    public static event Action PrepUpdateEvent;
    public static event Action UpdateEvent;
    public static event Action LateUpdateEvent;
    public static event Action OnGUIEvent;
    public static event Action<bool> OnApplicationPauseEvent;
    public static event Action OnApplicationQuitEvent;

    const string LangKey = "lang_id";

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        new GameLoaderControl().StartGame();
    }

    void Update()
    {
        if (PrepUpdateEvent != null)
            PrepUpdateEvent();
        Task.UpdateAll();
        if (UpdateEvent != null)
            UpdateEvent();
    }

    void LateUpdate()
    {
        if (LateUpdateEvent != null)
            LateUpdateEvent();
    }

    void OnGUI()
    {
        if (!string.IsNullOrEmpty(BigLoadingMessage))
            GUI.Label(new Rect(0, 0, Screen.width, Screen.height), BigLoadingMessage, skin.label);
        if (OnGUIEvent != null)
            OnGUIEvent();
    }

    void OnApplicationPause(bool pause)
    {
        if (OnApplicationPauseEvent != null)
            OnApplicationPauseEvent(pause);
    }

    void OnApplicationQuit()
    {
        if (OnApplicationQuitEvent != null)
            OnApplicationQuitEvent();
    }

    public static string GetPersistentPath()
    {
        return Application.persistentDataPath;
    }

    public static string GetLocalSavePath()
    {
        return Application.persistentDataPath;
    }

    /// <summary>
    /// The language the player chose last, or null.
    /// </summary>
    public static string LoadLangConfig()
    {
        return MyPlayerPrefs.GetString(LangKey);
    }
}
