// Stand-in for Unity's scene manager: a scene is the builder the game's start registered with Host.RegisterScene under its name.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; private set; }
    }

    public static class SceneManager
    {
        // At the end of the current frame, or at once when called between frames.
        public static void LoadScene(string sceneName) { Host.RequestScene(sceneName, null); }

        // Loads on the next frame; the operation reports isDone once the scene is built.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Host.RequestScene(sceneName, op);
            return op;
        }

        public static Scene GetActiveScene() { return new Scene(Host.activeScene); }
    }
}
