// Stand-in for UnityEngine.SceneManagement (Unity 5.4 API): SceneManager (a scene is Resources/Scenes/<name>.view).
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the current frame (at once when called between frames): the
        // roots not kept by DontDestroyOnLoad are destroyed and the scene's objects built.
        public static void LoadScene(string sceneName)
        {
            World.RequestSceneLoad(sceneName, null);
        }

        // The scene is loaded at the start of the next frame; the operation is then done.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            World.RequestSceneLoad(sceneName, op);
            return op;
        }
    }
}
