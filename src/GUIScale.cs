using UnityEngine;

/// <summary>
/// GUI sizes are given for a screen 720 pixels high and scaled to the real one.
/// </summary>
public static class GUIScale
{
    const float DesignHeight = 720;

    public static int Scale(int value)
    {
        return (int)(value * Screen.height / DesignHeight);
    }
}
