using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The open views by name, each built from its UI bundle "ui_&lt;name lower-cased&gt;".
/// </summary>
public class UIViewRoot : MonoBehaviour
{
    Dictionary<string, GameObject> _views = new Dictionary<string, GameObject>();

    public void Open(SLua.LuaTable view, int style)
    {
        string name = view["name"].ToString();
        _views[name] = AssetTools.GetBundleObj("ui_" + name.ToLower());
    }
}
