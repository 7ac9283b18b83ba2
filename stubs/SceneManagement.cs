// Stand-in for Unity's UnityEngine.SceneManagement: a scene is built by the code the host
// registered under its name (Host.RegisterScene); LoadScene takes effect at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { name = Host.SceneName };
        }

        public static void LoadScene(string sceneName)
        {
            if (Host.Scenes.ContainsKey(sceneName))
            {
                Host.SceneToLoad = sceneName;
            }
            else
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings");
            }
        }
    }
}
