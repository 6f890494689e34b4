// Stand-in for the Unity engine's SceneManager: scenes come from the host's scene table
// (EngineLoop.AddScene) and load at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { name = EngineLoop.loadedScene };
        }

        public static void LoadScene(string sceneName)
        {
            EngineLoop.RequestScene(sceneName);
        }
    }
}
