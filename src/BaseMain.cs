using System.Collections;

/// <summary>
/// The game's base layer as the loader starts it: the managers first, then the cache, the shared
/// assets, the shaders and the shared data, and then scene "Game" with its progress on the loading
/// screen. A failure of the shared assets stays on the loading screen.
/// </summary>
public class BaseMain : IGamePlugin
{
    public void Start()
    {
        BaseApp.Init();
        Task.Run(DoStart());
    }

    IEnumerator DoStart()
    {
        yield return Task.Call(BaseAppLoader.InitCache());
        yield return Task.Call(BaseAppLoader.UpdateShareAssets(AppLoader.remote_version_info1.GetFlistVer()));
        if (!BaseAppLoader.InitSharedAssetsOK)
            yield break;

        yield return Task.Call(BaseAppLoader.LoadExtraShaders());
        yield return Task.Call(LoadDataState.WaitData(LoadDataState.ShareAssets));

        SceneLoader loader = new SceneLoader("Game");
        BaseMM.big_loading.SetProgress(loader, (cur, max) => string.Format("{0:N0}%", cur * 100 / max));
        yield return Task.Call(loader.LoadScene());
        BaseMM.big_loading.SetProgress(null, null);
    }
}
