/*
 * Each fact builds a component on a new GameObject, steps frames through Host.Frame or calls the
 * component's handlers directly, then reads the result. Private fields and static maps are read by
 * reflection, so renaming them breaks these tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Jobs 9-14: the components that the engine runs.
public class ComponentTests
{
    [Fact]
    public void GameConfigLoaderLoadsConfigThenGameEvenOnError()
    {
        TestHost.Reset();
        // The static table is cleared so the assert reads only what this loader fetched.
        GameConfigLoader.cfgs = null;
        new GameObject("loader").AddComponent<GameConfigLoader>();
        TestHost.Frames(() => TestHost.InGame);
        Assert.Equal("en,cn1", GameConfigLoader.cfgs["global-langs"]);

        // An empty web root makes the config fetch fail, yet the loader must still go on to the
        // game and leave cfgs null.
        TestHost.Reset(TestHost.NewFolder());
        GameConfigLoader.cfgs = null;
        new GameObject("loader").AddComponent<GameConfigLoader>();
        TestHost.Frames(() => TestHost.InGame);
        Assert.True(TestHost.InGame);
        Assert.Null(GameConfigLoader.cfgs);
    }

    [Fact]
    public void SceneLoaderReportsProgressThenActivates()
    {
        TestHost.Reset();
        SceneLoader loader = new SceneLoader("Game");
        List<float> progress = new List<float>();
        // The iterator is stepped by hand with one frame after each step, so the list holds one
        // GetLoaded value per yield.
        var load = loader.LoadScene();
        while (load.MoveNext())
        {
            progress.Add(loader.GetLoaded());
            Host.Frame();
        }
        Assert.Equal(new[] { 0f, 0.3f, 0.6f, 0.6f }, progress);
        Assert.True(TestHost.InGame);
        Assert.Equal(loader.GetTotal(), loader.GetLoaded());
    }

    [Fact]
    public void EnterLoadingFillsTopThenEmptiesBottomFiveRoundsThenStops()
    {
        TestHost.Reset();
        EnterLoading el = new GameObject("loading").AddComponent<EnterLoading>();
        el.m_Top = new GameObject("top").AddComponent<Image>();
        el.m_Bottom = new GameObject("bottom").AddComponent<Image>();
        // Top starts empty, so the first frame shows a single fill step of 1/24.
        el.m_Top.fillAmount = 0;

        Host.Frame();
        Assert.Equal(1f / 24, el.m_Top.fillAmount);
        Assert.False(el.m_Bottom.gameObject.activeSelf);
        int swaps = 0;
        // 600 frames is only a cap; the loop ends at the eleventh swap. At each swap the image
        // being hidden must be left reset, top at 0 or bottom at 1, and the other image shown.
        for (int i = 0; i < 600 && swaps < 11; i++)
        {
            bool top = el.m_Top.gameObject.activeSelf;
            Host.Frame();
            if (top != el.m_Top.gameObject.activeSelf)
            {
                swaps++;
                Assert.Equal(top ? 0f : 1f, top ? el.m_Top.fillAmount : el.m_Bottom.fillAmount);
                Assert.Equal(top, el.m_Bottom.gameObject.activeSelf);
            }
        }
        Assert.Equal(11, swaps);
        Assert.Equal(2, el.GetFieldValue("index", 0));

        // Stop is static and takes no instance, yet it must destroy this component's GameObject.
        EnterLoading.Stop();
        Assert.True(el.gameObject == null);
    }

    [Fact]
    public void EventTriggerListenerHandsEachEventToItsDelegate()
    {
        GameObject go = new GameObject("button");
        EventTriggerListener listener = EventTriggerListener.Get(go);
        // Get must return the listener already on the object instead of adding a second one.
        Assert.Same(listener, EventTriggerListener.Get(go));

        // Counts every public On method declared on the listener itself; adding or removing a
        // handler makes this count fail first.
        MethodInfo[] handlers = typeof(EventTriggerListener).GetMethods().Where(m => m.DeclaringType == typeof(EventTriggerListener) && m.Name.StartsWith("On")).ToArray();
        Assert.Equal(17, handlers.Length);
        // With no delegates set, each handler is called with null and must not throw.
        foreach (MethodInfo m in handlers)
            m.Invoke(listener, new object[] { null });

        List<string> reached = new List<string>();
        MethodInfo record = typeof(ComponentTests).GetMethod("Record", BindingFlags.Static | BindingFlags.NonPublic);
        foreach (MethodInfo m in handlers)
        {
            Type data = m.GetParameters()[0].ParameterType;
            // Handler OnX is paired with public field oX by swapping the leading O for o. For a
            // handler without such a field, GetField returns null and the SetValue call throws.
            FieldInfo field = typeof(EventTriggerListener).GetField("o" + m.Name.Substring(1));
            // Record is closed over the handler's own data type so the delegate fits the field. A
            // fresh instance of that type is passed, so a recorded "null" means the handler did
            // not pass its data on.
            field.SetValue(listener, record.MakeGenericMethod(data).Invoke(null, new object[] { reached, m.Name }));
            m.Invoke(listener, new object[] { Activator.CreateInstance(data) });
        }
        // The names must arrive one each and in call order, which shows that each handler invokes
        // only its own delegate.
        Assert.Equal(handlers.Select(m => m.Name), reached);
    }

    static Action<T> Record<T>(List<string> reached, string name)
    {
        // Records the handler's name, or "null" when the delegate received null data.
        return data => reached.Add(data != null ? name : "null");
    }
}

public class CameraAndSceneTests
{
    [Fact]
    public void ExclusiveCameraRendersApartAndShowsWhileUsed()
    {
        TestHost.Reset();
        // Both cameras exist before the first frame, so their placement can be compared: the
        // second sits 50 units right of the first, and both are at or beyond x 2000.
        ExclusiveCamera first = new GameObject("dress1").AddComponent<ExclusiveCamera>();
        ExclusiveCamera second = new GameObject("dress2").AddComponent<ExclusiveCamera>();
        Host.Frame();

        Assert.Equal(50, first.texture.width);
        Assert.Equal(50, first.texture.height);
        Camera camera = first.GetComponent<Camera>();
        Assert.Same(first.texture, camera.targetTexture);
        Assert.True(camera.enabled && camera.orthographic);
        Assert.Equal(CameraClearFlags.SolidColor, camera.clearFlags);
        Assert.Equal(50, second.transform.position.x - first.transform.position.x);
        Assert.True(first.transform.position.x >= 2000);

        // Uses are counted, so two adds need two clears before the object is hidden.
        first.addAUse();
        first.addAUse();
        first.clearAUse();
        Assert.True(first.gameObject.activeSelf);
        first.clearAUse();
        Assert.False(first.gameObject.activeSelf);

        var dress = ReflectionUtils2.GetStaticField<Dictionary<string, ExclusiveCamera>>(typeof(ExclusiveCamera), "dressObjects", null);
        Assert.Same(first, dress["dress1"]);
        // Destroying the object must remove its entry, keyed by object name, from the static
        // dressObjects map and leave the other entries in place.
        UnityEngine.Object.Destroy(first.gameObject);
        Assert.False(dress.ContainsKey("dress1"));
        Assert.Same(second, dress["dress2"]);
    }

    [Fact]
    public void KeptObjectsSurviveASceneLoad()
    {
        TestHost.Reset();
        // An empty config lets AdmobAdManager start without creating any ads.
        Config.cfgs = new Dictionary<string, string>();
        GameObject kept = new GameObject("kept");
        kept.AddComponent<DontDestroyOnLoadScript>();
        GameObject app = new GameObject("app");
        app.AddComponent<App>();
        GameObject ads = new GameObject("ads");
        ads.AddComponent<AdmobAdManager>();
        GameObject plain = new GameObject("plain");

        // App and AdmobAdManager must mark their own objects to be kept, because nothing else here
        // does. The plain object must be destroyed, which is checked through GameObject's bool
        // conversion.
        SceneManager.LoadScene("Game");
        Assert.True(kept && app && ads);
        Assert.False(plain);
    }
}
