// Stand-in for UnityEngine.SceneManagement (Unity 5.4 API): SceneManager (scenes are Resources/Scenes/<name>.view).
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal string m_name;

        public string name
        {
            get { return m_name; }
        }

        public bool isLoaded
        {
            get { return m_name != null; }
        }
    }

    public static class SceneManager
    {
        // Takes effect at the end of the current frame (at once when called outside a frame).
        public static void LoadScene(string sceneName)
        {
            World.RequestSceneLoad(sceneName, null);
        }

        // The scene is built at the start of the next frame; the operation is then done.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            World.RequestSceneLoad(sceneName, op);
            return op;
        }

        public static Scene GetActiveScene()
        {
            Scene s = new Scene();
            s.m_name = World.ActiveSceneName;
            return s;
        }
    }
}
