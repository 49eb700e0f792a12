// Stand-in for UnityEngine's object model (Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour): just what the game's scripts call. Not the engine: objects live in plain lists
// and Host runs their messages.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HideFlags { None = 0, DontSave = 52 }

    public class HideInInspector : Attribute { }

    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }
        public HideFlags hideFlags;

        public static void Destroy(Object obj)
        {
            // In this stub the object is destroyed at once, while Unity delays destruction until
            // after the current update loop.
            if (obj)
                obj.OnDestroyed();
        }

        internal virtual void OnDestroyed()
        {
            destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)original.Clone();
        }

        internal virtual Object Clone()
        {
            Object copy = (Object)MemberwiseClone();
            copy.name = name + "(Clone)";
            return copy;
        }

        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.destroyed;
        }

        // A destroyed object equals null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b)
                return !a && !b;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }
    }

    public class GameObject : Object
    {
        // The objects of the loaded scenes; assets from bundles are not in it.
        internal static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool keep;
        bool _active = true;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool in_scene)
        {
            this.name = name;
            AddComponent<Transform>();
            if (in_scene)
                scene.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public bool activeSelf { get { return _active; } }

        public void SetActive(bool value)
        {
            // This stub only sets the flag, while Unity also calls OnEnable or OnDisable on the
            // object's behaviours.
            _active = value;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                    return t;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                Host.live.Add(b);
                Host.Send(b, "Awake");
            }
            return c;
        }

        internal override void OnDestroyed()
        {
            base.OnDestroyed();
            foreach (Component c in components.ToArray())
                Destroy(c);
            scene.Remove(this);
        }

        internal override Object Clone()
        {
            // This stub gives a new scene object holding only a Transform, while Unity copies the
            // original's components and children.
            return new GameObject(name + "(Clone)");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal List<Stack<IEnumerator>> coroutines = new List<Stack<IEnumerator>>();

        public static void print(object message)
        {
            Debug.Log(message);
        }

        // Runs the routine up to its first yield now, then once a frame (Host.Frame).
        public void StartCoroutine(IEnumerator routine)
        {
            Stack<IEnumerator> stack = new Stack<IEnumerator>();
            stack.Push(routine);
            // This stub returns nothing, while Unity returns a Coroutine handle that can be
            // yielded on or stopped.
            if (Host.Step(stack))
                coroutines.Add(stack);
        }

        internal override void OnDestroyed()
        {
            Host.Send(this, "OnDestroy");
            base.OnDestroyed();
            Host.live.Remove(this);
        }
    }
}
