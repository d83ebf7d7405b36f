// Stand-in for the engine's UnityEngine.SceneManagement.SceneManager: a load replaces the scene by the one Host.SceneBuilder builds.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            Host.loads.Add((op, sceneName));
            return op;
        }
    }

    public enum LoadSceneMode { Single }
}
