// Stand-in for the engine's player loop and its static services (Time, Application, Screen,
// Debug): what the example and the tests drive in place of Unity. One Frame runs Start (once),
// Update, the coroutines, LateUpdate and OnGUI of the live behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<MonoBehaviour> live = new List<MonoBehaviour>();

        // Set by Application.Quit.
        public static bool quit;

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            SceneManagement.SceneManager.Step();

            List<MonoBehaviour> list = live.FindAll(b => b.enabled && b.gameObject.activeSelf);
            foreach (MonoBehaviour b in list)
            {
                if (!b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in list)
                Send(b, "Update");
            foreach (MonoBehaviour b in list)
            {
                foreach (Stack<IEnumerator> stack in b.coroutines.ToArray())
                {
                    if (b && !Step(stack))
                        b.coroutines.Remove(stack);
                }
            }
            foreach (MonoBehaviour b in list)
                Send(b, "LateUpdate");
            GUI.drawn.Clear();
            foreach (MonoBehaviour b in list)
                Send(b, "OnGUI");
        }

        public static void Pause(bool pause)
        {
            SendAll("OnApplicationPause", pause);
        }

        // Destroys every object, kept ones too, as a new start of the player.
        public static void Reset()
        {
            foreach (GameObject go in GameObject.scene.ToArray())
                Object.Destroy(go);
            live.Clear();
            SceneManagement.SceneManager.loading.Clear();
            quit = false;
            GUI.drawn.Clear();
        }

        internal static void SendAll(string message, params object[] args)
        {
            foreach (MonoBehaviour b in live.ToArray())
                Send(b, message, args);
        }

        // Calls the behaviour's message method, public or not; an exception is logged, as the
        // engine does.
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || !b)
                return;
            try
            {
                m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        // Runs a coroutine to its next yield: a nested IEnumerator runs at once, any other value
        // waits a frame. Returns false when it has ended.
        internal static bool Step(Stack<IEnumerator> stack)
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                IEnumerator nested = top.Current as IEnumerator;
                if (nested == null)
                    return true;
                stack.Push(nested);
            }
            return false;
        }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime = 1f / 30;
    }

    public static class Application
    {
        public static bool isEditor;
        public static string persistentDataPath;
        public static string streamingAssetsPath;

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            Host.quit = true;
            Host.SendAll("OnApplicationQuit");
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }
}
