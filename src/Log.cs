/*
 * Formats messages and sends them to the engine's log; game-state messages can be switched off
 * with EnableGameState.
 */
using UnityEngine;

public static class Log
{
    public static bool EnableGameState = true;

    public static void LogGameState(string format, params object[] args)
    {
        if (EnableGameState)
            Debug.Log(Format(format, args));
    }

    public static void LogInfo(string format, params object[] args)
    {
        Debug.Log(Format(format, args));
    }

    public static void LogError(string format, params object[] args)
    {
        Debug.LogError(Format(format, args));
    }

    static string Format(string format, object[] args)
    {
        // With no args the text is passed through unformatted, so braces in it need no escaping.
        return args.Length > 0 ? string.Format(format, args) : format;
    }
}
