// A stand-in for Unity's engine, written from the scripts' calls: the active scene and scene loads.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return Engine.activeScene;
        }

        /// <summary>
        /// Before the next frame, every object that DontDestroyOnLoad does not keep is destroyed and the scene is built.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(Engine.Scenes.FindIndex(s => s.name == sceneName));
        }
    }
}
