using System.Collections.Generic;

/// <summary>
/// Assets that are released are destroyed in the next Update, not where they are released.
/// </summary>
public static class AssetDestroyer
{
    static List<UnityEngine.Object> _objs = new List<UnityEngine.Object>();

    public static void Add(UnityEngine.Object obj)
    {
        _objs.Add(obj);
    }

    public static void Update()
    {
        foreach (UnityEngine.Object obj in _objs)
            UnityEngine.Object.Destroy(obj);
        _objs.Clear();
    }
}
