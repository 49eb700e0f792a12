/*
 * Loads UI assets (JSON text, icon textures, atlas sprites, prefabs and UI bundles) through
 * BundleManager, then puts them on UI components or passes them to callbacks. Each public entry
 * point hands a private enumerator to Task.Run and returns without waiting. The enumerator
 * requests a bundle by a path made from a folder prefix and the id, yields until IsDone, and
 * registers textures and atlases in mygui2.UIResPool before using them. Callbacks run only after
 * the load finishes, and a null callback is skipped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Spark;
using resource;
using UnityEngine;
using UnityEngine.UI;

// 这些资源加载完成后, 会记在 UIResPool 里面, 这样切换场景时, 会减少引用
public class AssetTools
{

    #region ui

    /// <summary>
    /// Unlike the other helpers, this calls BuildByName("main") straight after GetBundle without
    /// waiting on IsDone, then renames the built instance to the config string.
    /// </summary>
    public static GameObject GetBundleObj(string config)
    {
        UIBundle2 uiBundle = resource.BundleManager.GetBundle<UIBundle2>(config, false);
        GameObject obj = uiBundle.BuildByName("main");
        obj.name = config;
        return obj;
    }

    #endregion

    #region image

    /// <summary>
    /// Looks up the RawImage on go and defers to the RawImage overload, which loads from
    /// "icons/&lt;res_id&gt;.ab".
    /// </summary>
    public static void SetRawImageAsync(GameObject go, string res_id)
    {
        var raw_image = go.GetComponent<RawImage>();
        SetRawImageAsync(raw_image, res_id);
    }
    public static void SetRawImageAsync(RawImage rawImage, string res_id)
    {
        Task.Run(DoSetRawImageAsync(rawImage, res_id));
    }
    /// <summary>
    /// The callback receives the decompressed UTF-8 text, and it is not invoked when that text is
    /// null or empty.
    /// </summary>
    public static void LoadJsonAsync(string config, Action<string> callback)
    {
        Task.Run(DoLoadJsonAsync(config, callback));
    }

    #endregion

    #region sprites

    public static void LoadSpriteAsync(string atlasName, string sprite_name, Action<Sprite> callback)
    {
        Task.Run(DoLoadSpriteAsync(atlasName, sprite_name, callback));
    }

    /// <summary>
    /// Atlas overload: the three-argument form loads "atlas/&lt;atlasName&gt;.ab" and picks
    /// sprite_name from it. The two-string form in the icons region instead builds a sprite from a
    /// whole icon texture.
    /// </summary>
    public static void SetSpriteAsync(GameObject go, string atlasName, string sprite_name)
    {
        Task.Run(DoSetSpriteAsync(go.GetComponent<Image>(), atlasName, sprite_name));
    }

    public static void SetSpriteAsync(Image image, string atlasName, string sprite_name)
    {
        Task.Run(DoSetSpriteAsync(image, atlasName, sprite_name));
    }

    #endregion

    #region icons

    /// <summary>
    /// Unlike the atlas overloads, this does nothing when go has no Image component, because a
    /// missing component fails the Unity bool test.
    /// </summary>
    public static void SetSpriteAsync(GameObject go, string resId)
    {
        var image = go.GetComponent<Image>();
        if(image)
            Task.Run(DoSetSpriteAsync(image, resId));
    }

    public static void SetSpriteAsync(Image image, string resId)
    {
        if (image)
            Task.Run(DoSetSpriteAsync(image, resId));
    }

    public static void LoadImageAsync(string res_id, Action<Texture> callback)
    {
        Task.Run(DoLoadImageAsync(res_id, callback));
    }

    #endregion

    #region prefab

    public static void LoadPrefabAsync(string config, Action<GameObject> callback)
    {
        Task.Run(DoLoadPrefabAsync(config, callback));
    }

    #endregion

    #region widget

    /// <summary>
    /// Waits only for the view's UI bundle to load, then leaves the actual opening to viewRoot.Open
    /// with the same table and style.
    /// </summary>
    public static void OpenAsync(UIViewRoot viewRoot, SLua.LuaTable openView, int style)
    {
        Task.Run(DoOpenAsync(viewRoot, openView, style));
    }
    #endregion


    #region do

    /// <summary>
    /// Example: config "item" requests "data/json/item.json.gz". The bytes are gzip-decompressed as
    /// UTF-8 before the callback sees them.
    /// </summary>
    static IEnumerator DoLoadJsonAsync(string config, Action<string> callback)
    {
        SingleBundle bundle = resource.BundleManager.GetBundle<SingleBundle>("data/json/" + config + ".json.gz");
        while (!bundle.IsDone)
            yield return null;

        string json = ZipUtils.Decompress2(bundle.item.Bytes, Encoding.UTF8);
        if (string.IsNullOrEmpty(json))
            yield break;

        if (callback != null)
            callback(json);
    }

    static IEnumerator DoSetRawImageAsync(RawImage rawImage, string resId)
    {
        SingleBundle bundle = resource.BundleManager.GetBundle<SingleBundle>("icons/" + resId + ".ab");
        while (!bundle.IsDone)
            yield return null;

        // The texture is registered in the pool before it is assigned, so the pool knows about it
        // as soon as the RawImage uses it.
        mygui2.UIResPool.AddTexture(bundle.item);
        rawImage.texture = bundle.item.MainObj as Texture;
    }

    static IEnumerator DoLoadImageAsync(string res_id, Action<Texture> callback)
    {
        SingleBundle bundle = resource.BundleManager.GetBundle<SingleBundle>("icons/" + res_id + ".ab");
        while (!bundle.IsDone)
            yield return null;

        mygui2.UIResPool.AddTexture(bundle.item);
        if (callback != null)
            callback(bundle.item.MainObj as Texture);
    }

    static IEnumerator DoLoadSpriteAsync(string atlasName, string sprite_name, Action<Sprite> callback)
    {
        SingleBundle bundle = resource.BundleManager.GetBundle<SingleBundle>("atlas/" + atlasName + ".ab");
        while (!bundle.IsDone)
            yield return null;

        // AddAtlas must come first, because the sprite is then read back from the pool by atlas
        // name through GetAtlasInfo.
        mygui2.UIResPool.AddAtlas(bundle.item);
        if(callback != null)
            callback(mygui2.UIResPool.GetAtlasInfo(atlasName).GetSprite(sprite_name));
    }

    static IEnumerator DoSetSpriteAsync(Image image, string atlasName, string sprite_name)
    {
        SingleBundle bundle = resource.BundleManager.GetBundle<SingleBundle>("atlas/" + atlasName + ".ab");
        while(!bundle.IsDone)
            yield return null;

        mygui2.UIResPool.AddAtlas(bundle.item);
        image.sprite = mygui2.UIResPool.GetAtlasInfo(atlasName).GetSprite(sprite_name);
    }

    static IEnumerator DoSetSpriteAsync(Image image, string resId)
    {
        SingleBundle bundle = resource.BundleManager.GetBundle<SingleBundle>("icons/" + resId + ".ab");
        while(!bundle.IsDone)
            yield return null;
        mygui2.UIResPool.AddTexture(bundle.item);
        Texture2D t = bundle.item.MainObj as Texture2D;
        // The sprite covers the whole texture with a centred pivot. For example, a 128x64 icon
        // gives Rect(0, 0, 128, 64) and pivot (0.5, 0.5).
        image.sprite = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
    }

    static IEnumerator DoLoadPrefabAsync(string config, Action<GameObject> callback)
    {
        PrefabBundle bundle = resource.BundleManager.GetBundle<PrefabBundle>("prefab/" + config + ".ab");
        while(!bundle.IsDone)
            yield return null;
        // If Build does not yield a GameObject, the enumerator stops and the callback is never
        // called.
        GameObject go = bundle.Build() as GameObject;
        if (go == null)
            yield break;
        if (callback != null)
            callback(go);
    }

    static IEnumerator DoOpenAsync(UIViewRoot viewRoot, SLua.LuaTable openView, int style)
    {
        // Example: a Lua table whose "name" is "Bag" requests the UI bundle "ui_bag".
        string config = "ui_" + openView["name"].ToString().ToLower();

        UIBundle2 _bundle = resource.BundleManager.GetBundle<UIBundle2>(config);
        while (!_bundle.IsDone)
            yield return null;

        viewRoot.Open(openView, style);
    }

    #endregion
}
