// Stand-in for UnityEngine.SceneManagement: loading a scene asks the host's builder for that name.
using UnityEngine.Hosting;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded => name == Engine.ActiveScene;
        public bool IsValid() => name != null;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene, buildIndex = Engine.ActiveSceneIndex };
        /// <summary>
        /// The index is ignored and the active scene is always returned, unlike Unity, which
        /// returns the loaded scene at that index.
        /// </summary>
        public static Scene GetSceneAt(int index) => GetActiveScene();
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.RequestScene(sceneName);
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(Engine.Scenes[sceneBuildIndex]);
    }
}
