using UnityEngine;

/// <summary>
/// The time of the current frame and the one before it.
/// </summary>
public static class TimeUtils
{
    public static float frame_time;
    public static float delta_time;

    public static void Init()
    {
        frame_time = Time.time;
        delta_time = 0;
    }

    public static void UpdateFrame()
    {
        delta_time = Time.time - frame_time;
        frame_time = Time.time;
    }
}
