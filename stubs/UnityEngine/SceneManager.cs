// Stand-in for UnityEngine.SceneManagement.SceneManager: the host registers a builder per build index.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static int? pending;

        public static void RegisterScene(int buildIndex, Action build) => builders[buildIndex] = build;

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        internal static void Load()
        {
            if (pending is not int index) return;
            pending = null;
            if (!builders.TryGetValue(index, out var build))
            {
                Debug.LogError($"Scene with build index {index} couldn't be loaded because it has not been added to the build settings");
                return;
            }
            // Every root is destroyed: this stub has no DontDestroyOnLoad, whose objects survive a
            // load in Unity.
            foreach (var t in Engine.roots.ToArray()) Engine.DestroyNow(t.gameObject);
            Engine.DestroyQueued();
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
