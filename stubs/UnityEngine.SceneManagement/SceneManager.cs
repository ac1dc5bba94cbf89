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
    }

    public static class SceneManager
    {
        static Scene active;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Runtime.pendingScene = sceneName; }

        internal static void CompleteLoad()
        {
            string sceneName = Runtime.pendingScene;
            Runtime.pendingScene = null;
            Runtime.UnloadScene();
            active = new Scene { name = sceneName };
            using (Runtime.Defer())
                sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            active = new Scene();
            sceneLoaded = null;
        }
    }
}
