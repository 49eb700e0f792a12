// Stand-in for UnityEngine's value types and small services (Vector2/3, Rect, Color, Mathf,
// Caching, Profiler, Resources, AsyncOperation): plain values, no engine behind them.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public static readonly Vector3 zero = new Vector3(0, 0, 0);
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public override string ToString()
        {
            return string.Format("(x:{0}, y:{1}, width:{2}, height:{3})", x, y, width, height);
        }
    }

    public struct Color
    {
        public static readonly Color clear = new Color(0, 0, 0, 0);
        public static readonly Color white = new Color(1, 1, 1, 1);
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString()
        {
            return string.Format("RGBA({0}, {1}, {2}, {3})", r, g, b, a);
        }
    }

    public static class Mathf
    {
        public static int Min(int a, int b)
        {
            return Math.Min(a, b);
        }

        public static float Min(float a, float b)
        {
            return Math.Min(a, b);
        }
    }

    public static class Caching
    {
        public static long spaceOccupied;
        public static long maximumAvailableDiskSpace;
    }

    public static class Profiler
    {
        public static bool enabled;

        public static long GetTotalAllocatedMemory()
        {
            return GC.GetTotalMemory(false);
        }

        public static long GetTotalReservedMemory()
        {
            // In this stub the figure is the process working set, not the engine's reserved memory
            // as in Unity.
            return Environment.WorkingSet;
        }
    }

    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets()
        {
            // This stub completes at once and frees nothing, while Unity unloads over later
            // frames.
            return new AsyncOperation { isDone = true, progress = 1 };
        }
    }

    public class AsyncOperation
    {
        public bool isDone;
        public float progress;
        public bool allowSceneActivation = true;
        internal string scene;
    }
}
