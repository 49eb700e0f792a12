/*
 * Logs the OS, CPU count, screen size and persistent path as one game-state line.
 */
using System;
using UnityEngine;

public static class MySystemInfo
{
    public static void DumpAllInfo()
    {
        Log.LogGameState("SystemInfo, os:{0}, cpus:{1}, screen:{2}x{3}, persistent:{4}",
            Environment.OSVersion, Environment.ProcessorCount, Screen.width, Screen.height, Application.persistentDataPath);
    }
}
