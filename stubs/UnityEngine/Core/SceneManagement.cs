// Stand-in for Unity's UnityEngine.SceneManagement (SceneManager, Scene): loads go through EngineHost, which destroys the scene's objects and asks the host to build the named scene.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
    }

    public class SceneManager
    {
        public static Scene GetActiveScene() { return EngineHost.s_ActiveScene; }
        // As in Unity, the scene is loaded at the end of the current frame, not during this call.
        public static void LoadScene(string sceneName) { EngineHost.RequestLoad(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return EngineHost.RequestLoadAsync(sceneName); }
    }
}
