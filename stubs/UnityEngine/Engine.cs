// Stand-in for the Unity player loop (Engine.Frame, called by the host), plus Time, Debug and Application.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Component> live = new List<Component>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static List<Component> pendingStart = new List<Component>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static void Frame(float deltaTime)
        {
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += deltaTime;
            Time.frameCount++;
            var starts = pendingStart;
            pendingStart = new List<Component>();
            foreach (var c in starts)
            {
                if (c.destroyed) continue;
                if (!Enabled(c)) { pendingStart.Add(c); continue; }
                c.started = true;
                Send(c, "Start");
            }
            // Only Start and Update are sent by this loop; Unity also sends FixedUpdate,
            // LateUpdate, OnEnable and OnDisable.
            foreach (var c in live.ToArray())
                if (c.started && !c.destroyed && Enabled(c)) Send(c, "Update");
            DestroyQueued();
            SceneManager.Load();
        }

        static bool Enabled(Component c) => (c is not Behaviour b || b.enabled) && c.gameObject.activeInHierarchy;

        internal static void Send(object target, string message)
        {
            var key = (target.GetType(), message);
            if (!messages.TryGetValue(key, out var m))
            {
                for (var t = key.Item1; m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[key] = m;
            }
            try { m?.Invoke(target, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Awake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            pendingStart.Add(c);
            Send(c, "Awake");
        }

        internal static void Activate(GameObject g)
        {
            foreach (var c in g.components.ToArray()) Awake(c);
            foreach (var t in g.transform.children.ToArray())
                if (t.gameObject.activeSelf) Activate(t.gameObject);
        }

        internal static IEnumerable<GameObject> Tree(GameObject g, bool includeInactive) =>
            includeInactive || g.activeInHierarchy
                ? new[] { g }.Concat(g.transform.children.ToArray().SelectMany(t => Tree(t.gameObject, includeInactive)))
                : Enumerable.Empty<GameObject>();

        internal static IEnumerable<GameObject> All(bool includeInactive) => roots.ToArray().SelectMany(t => Tree(t.gameObject, includeInactive));

        internal static void DestroyQueued()
        {
            while (destroyQueue.Count > 0)
            {
                var q = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var o in q) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (var c in g.components.ToArray()) DestroyNow(c);
                foreach (var t in g.transform.children.ToArray()) DestroyNow(t.gameObject);
                g.transform.Detach();
            }
            else if (o is Transform) return;
            else if (o is Component c)
            {
                if (c.awoken) Send(c, "OnDestroy");
                c.gameObject.components.Remove(c);
                live.Remove(c);
            }
            else Send(o, "OnDestroy");
            o.destroyed = true;
            if (o is GameObject go) go.transform.destroyed = true;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        /// <summary>
        /// Errors and exceptions are written to standard output as plain text, while Unity records
        /// them in its log as errors.
        /// </summary>
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Out.WriteLine(exception);
    }

    public static class Application
    {
        /// <summary>
        /// Always true in this stub; in Unity it is false in the editor outside Play mode.
        /// </summary>
        public static bool isPlaying => true;
    }
}
