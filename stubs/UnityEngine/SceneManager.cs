// Stand-in for UnityEngine.SceneManagement (engine): scenes are the builders registered with Engine.RegisterScene.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Destroys what is not DontDestroyOnLoad, then builds the scene (at the end of the frame when called in one).
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}
