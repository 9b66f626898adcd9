// Stand-in for the Unity engine (UnityEngine), not the engine itself: time, input, screen, scene
// loading, and Engine, the host's part that runs the scripts' messages frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime;
        public static float unscaledDeltaTime;
        public static float fixedDeltaTime = 0.02f;
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    public struct Touch
    {
        public Vector2 position;
    }

    /// <summary>
    /// The host sets keysDown (down for one frame) and touches (held until it clears them).
    /// </summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly List<Touch> touches = new List<Touch>();

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public class AsyncOperation
    {
        internal string scene;
        public float progress;
        public bool allowSceneActivation = true;

        public bool isDone
        {
            get { return progress >= 1f; }
        }
    }

    public static class Application
    {
        public static void LoadLevel(string name)
        {
            Engine.pending = name;
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return Engine.loading = new AsyncOperation { scene = name };
        }
    }

    /// <summary>
    /// The host's part: the scenes by name, the objects of the loaded one, and the frame that sends
    /// Start, FixedUpdate, trigger messages and Update to the scripts of active objects.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> roots = new List<GameObject>();
        public static string scene;
        internal static string pending;
        internal static AsyncOperation loading;
        internal static bool building;
        internal static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static float fixedTime;

        /// <summary>
        /// Registers what a scene holds: build makes its objects, set as the Inspector would.
        /// </summary>
        public static void AddScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// One frame of the given unscaled length. A scene load asked for before it happens first;
        /// an asynchronous one takes four frames.
        /// </summary>
        public static void Frame(float seconds)
        {
            if (loading != null && (loading.progress = Math.Min(1f, loading.progress + 0.25f)) >= 1f && loading.allowSceneActivation)
            {
                pending = loading.scene;
                loading = null;
            }
            if (pending != null)
            {
                Load();
            }
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            foreach (Behaviour behaviour in All().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                Each("FixedUpdate");
                Physics.Step();
            }
            Time.deltaTime = seconds * Time.timeScale;
            Each("Update");
            coroutines.RemoveAll(c => c.owner == null);
            foreach (var coroutine in coroutines.ToArray())
            {
                if (!(coroutine.routine.Current is AsyncOperation operation && !operation.isDone) && !coroutine.routine.MoveNext())
                {
                    coroutines.Remove(coroutine);
                }
            }
            Input.keysDown.Clear();
            foreach (Object obj in destroyQueue.ToArray())
            {
                if (obj is GameObject go)
                {
                    Kill(go);
                    if (go.transform.parent is null)
                    {
                        roots.Remove(go);
                    }
                    else
                    {
                        go.transform.parent.children.Remove(go.transform);
                    }
                }
                else if (obj is Component component)
                {
                    component.destroyed = true;
                    component.gameObject.components.Remove(component);
                }
            }
            destroyQueue.Clear();
        }

        private static void Load()
        {
            foreach (GameObject go in roots)
            {
                Kill(go);
            }
            roots.Clear();
            coroutines.Clear();
            loading = null;
            scene = pending;
            pending = null;
            building = true;
            scenes[scene]();
            building = false;
            foreach (GameObject go in roots.ToArray())
            {
                Wake(go);
            }
        }

        private static void Kill(GameObject go)
        {
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            go.transform.children.ForEach(child => Kill(child.gameObject));
        }

        /// <summary>
        /// Awake for the components of an object that has become active, and of its active
        /// children, that have not had it.
        /// </summary>
        internal static void Wake(GameObject go)
        {
            foreach (Component component in Walk(go).SelectMany(g => g.components).ToList())
            {
                if (!component.awoken)
                {
                    component.awoken = true;
                    Send(component, "Awake");
                }
            }
        }

        /// <summary>
        /// The active objects of the scene, parents before their children.
        /// </summary>
        internal static IEnumerable<GameObject> Objects()
        {
            return roots.ToList().SelectMany(Walk);
        }

        internal static IEnumerable<GameObject> Walk(GameObject go)
        {
            if (!go.activeSelf)
            {
                return Enumerable.Empty<GameObject>();
            }
            return new[] { go }.Concat(go.transform.children.ToList().SelectMany(child => Walk(child.gameObject)));
        }

        internal static List<Behaviour> All()
        {
            return Objects().SelectMany(go => go.components).OfType<Behaviour>().Where(b => b.enabled).ToList();
        }

        private static void Each(string message)
        {
            foreach (Behaviour behaviour in All())
            {
                if (behaviour.enabled && !behaviour.destroyed)
                {
                    Send(behaviour, message);
                }
            }
        }

        /// <summary>
        /// Calls a message, public or private, on a component that has it.
        /// </summary>
        internal static void Send(Component component, string message, params object[] args)
        {
            var key = (component.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
        }

        /// <summary>
        /// Calls a message on every enabled script of an object.
        /// </summary>
        internal static void SendAll(GameObject go, string message, params object[] args)
        {
            foreach (Behaviour behaviour in go.components.OfType<Behaviour>().Where(b => b.enabled).ToList())
            {
                Send(behaviour, message, args);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                coroutines.Add((owner, routine));
            }
        }
    }
}
