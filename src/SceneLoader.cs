/*
 * Loads a scene asynchronously as a coroutine and reports its progress through IProgress against a
 * fixed total of 1.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : IProgress
{
    private readonly string sceneName;

    public SceneLoader(string sn)
    {
        sceneName = sn;
    }

    public float GetLoaded()
    {
        return loaded;
    }

    public float GetTotal()
    {
        return 1.0f;
    }

    private float loaded = 0f;
    private AsyncOperation async = null;

    public IEnumerator LoadScene()
    {
        loaded = 0f;
        async = SceneManager.LoadSceneAsync(sceneName);
        // With activation held back, Unity's progress stops at 0.9, so the first loop exits there
        // (GetLoaded reports e.g. 0.45 midway); activation is then allowed and the second loop
        // waits for completion.
        async.allowSceneActivation = false;
        while (async.progress < 0.9f)
        {
            loaded = async.progress;
            yield return null;
        }
        async.allowSceneActivation = true;
        while (!async.isDone)
            yield return null;
        loaded = async.progress;
    }
}
