/*
 * Holds a lock-guarded set of finished load-stage names. The parse thread adds names through
 * SetLoaded, and coroutines poll through WaitData until a name appears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class LoadDataState
{
    public const string ShareAssets = "ShareAssets";

    static HashSet<string> _load_data_state = new HashSet<string>();

    public static bool IsLoaded(string state)
    {
        lock (_load_data_state)
        {
            return _load_data_state.Contains(state);
        }
    }

    public static void SetLoaded(string state)
    {
        Log.LogGameState("SetLoaded, state:{0}", state);

        lock (_load_data_state)
        {
            // The set ignores duplicates, so marking a stage twice leaves a single entry.
            if (!_load_data_state.Contains(state))
                _load_data_state.Add(state);
        }
    }

    /// <summary>
    /// Returns at once, without logging, when the stage is already marked. Otherwise it checks once
    /// per step until it is.
    /// </summary>
    public static IEnumerator WaitData(string state)
    {
        if (!IsLoaded(state))
        {
            Log.LogGameState("WaitData, state:{0}", state);

            while (!IsLoaded(state))
                yield return null;

            Log.LogGameState("WaitData, done, state:{0}", state);
        }
    }
}
