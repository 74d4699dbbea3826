// Stand-in for Unity's UnityEngine.SceneManagement: scenes are build actions the host registers with Engine.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(int buildIndex, string name) { this.buildIndex = buildIndex; this.name = name; }

        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        internal static Scene active = new Scene(-1, "");

        public static Scene GetActiveScene() => active;

        /// <summary>Queues the load for the end of the current frame.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (!Engine.scenes.ContainsKey(sceneBuildIndex))
                throw new ArgumentException($"Scene with build index {sceneBuildIndex} is not registered.");
            Engine.pendingScene = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            foreach (var kv in Engine.scenes)
                if (kv.Value.name == sceneName) { Engine.pendingScene = kv.Key; return; }
            throw new ArgumentException($"Scene '{sceneName}' is not registered.");
        }
    }
}
