// Stand-in for Unity's SceneManager: headless; scenes are not shipped, so a loaded scene is empty but for its camera.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // At once: destroys every root not marked DontDestroyOnLoad, then adds the new scene's main camera.
        public static void LoadScene(string sceneName)
        {
            EngineLoop.UnloadScene();
            GameObject cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            Debug.Log("Scene loaded: " + sceneName);
        }
    }
}
