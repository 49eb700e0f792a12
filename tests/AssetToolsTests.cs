/*
 * Boots the app into the Game scene, then calls the AssetTools helpers the way game scripts do.
 * Every async request is issued first, and Run then plays frames for them to finish before any
 * result is checked. One test follows textures, sprites, json, prefabs and views to their targets
 * and into the texture pool. The other checks that an unknown sprite, an empty json file and an
 * object without an Image end without a callback or an error.
 */
using System.Collections.Generic;
using resource;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 7: the asset helpers, after the boot, as the game's scripts call them.
public class AssetToolsTests
{
    static void Run()
    {
        // The condition always returns false, so exactly five frames run; a helper that needs more
        // frames leaves its target unset and fails the asserts.
        TestHost.Frames(() => false, 5);
    }

    [Fact]
    public void HelpersLoadBundlesIntoObjects()
    {
        TestHost.Reset();
        TestHost.Boot();

        Assert.Equal("ui_shop", AssetTools.GetBundleObj("ui_shop").name);

        RawImage raw = new GameObject("raw").AddComponent<RawImage>();
        Image image = new GameObject("image").AddComponent<Image>();
        Image button = new GameObject("button").AddComponent<Image>();
        Sprite loaded = null;
        Texture texture = null;
        string json = null;
        GameObject prefab = null;
        UIViewRoot root = new GameObject("root").AddComponent<UIViewRoot>();
        SLua.LuaTable view = new SLua.LuaTable();
        view["name"] = "Shop";

        // All eight requests are issued before a single frame runs, so the checks below also cover
        // loads that overlap in the same frames.
        AssetTools.SetRawImageAsync(raw.gameObject, "icon_gold");
        AssetTools.SetSpriteAsync(image, "icon_gold");
        AssetTools.SetSpriteAsync(button.gameObject, "common", "btn_ok");
        AssetTools.LoadSpriteAsync("common", "btn_cancel", s => loaded = s);
        AssetTools.LoadImageAsync("icon_gold", t => texture = t);
        AssetTools.LoadJsonAsync("items", j => json = j);
        AssetTools.LoadPrefabAsync("hero", go => prefab = go);
        AssetTools.OpenAsync(root, view, 0);
        Run();

        Assert.Equal("icon_gold", raw.texture.name);
        Assert.Same(raw.texture, texture);
        var textures = ReflectionUtils2.GetStaticField<Dictionary<string, DownloadItem>>(typeof(mygui2.UIResPool), "_textures", null);
        Assert.True(textures.ContainsKey("icon_gold"));
        Assert.Same(texture, image.sprite.texture);
        // The sprite built from the loaded texture covers its full 128 by 64 rect, and its pivot
        // sits at the centre, 0.5 and 0.5.
        Assert.Equal("(x:0, y:0, width:128, height:64)", image.sprite.rect.ToString());
        Assert.Equal(0.5f, image.sprite.pivot.x);
        Assert.Equal(0.5f, image.sprite.pivot.y);
        Assert.Equal("btn_ok", button.sprite.name);
        Assert.Equal("btn_cancel", loaded.name);
        Assert.Equal("{\"items\":[1,2]}", json);
        Assert.Equal("hero(Clone)", prefab.name);
        var views = root.GetFieldValue<Dictionary<string, GameObject>>("_views", null);
        Assert.Equal("ui_shop", views["Shop"].name);
    }

    [Fact]
    public void UnknownSpriteEmptyJsonAndObjectWithoutImage()
    {
        TestHost.Reset();
        TestHost.Boot();

        // The variable starts non-null, so the Assert.Null below shows that the callback really
        // ran and was handed null for the unknown sprite name.
        Sprite loaded = new Sprite();
        bool called = false;
        GameObject plain = new GameObject("plain");
        AssetTools.LoadSpriteAsync("common", "no_such_sprite", s => loaded = s);
        AssetTools.LoadJsonAsync("empty", j => called = true);
        AssetTools.SetSpriteAsync(plain, "icon_gold");
        Run();

        Assert.Null(loaded);
        Assert.False(called);
        // None of the three cases may write an error to the log; each must fail quietly.
        Assert.DoesNotContain("Error", TestHost.Log);
    }
}
