// Stand-in for Unity's SceneManager: a scene load completes at the end of the frame; objects not
// kept by DontDestroyOnLoad are destroyed, the active scene's name changes and sceneLoaded is
// raised, where the host builds the scene's objects. Written from Unity's documented API.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded { get { return name != null; } }
        public bool IsValid() { return name != null; }
    }

    public static class SceneManager
    {
        static Scene active;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Runtime.pendingScene = sceneName; }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            return new AsyncOperation();
        }

        internal static void CompleteLoad()
        {
            string sceneName = Runtime.pendingScene;
            Runtime.pendingScene = null;
            Scene old = active;
            Runtime.UnloadScene();
            if (old.name != null) sceneUnloaded?.Invoke(old);
            active = new Scene { name = sceneName, buildIndex = -1 };
            using (Runtime.Defer())
                sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            active = new Scene();
            sceneLoaded = null;
            sceneUnloaded = null;
        }
    }
}
