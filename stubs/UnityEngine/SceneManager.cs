// Stand-in for the Unity engine, which can't run here: scene loading, which takes effect at the end of the frame.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /* raised with the scene's name once its objects have gone, so the host can build it */
        public static event Action<string> sceneLoaded;
        internal static string sceneToLoad;

        public static void LoadScene(string sceneName)
        {
            if (!EngineHost.scenesInBuild.Contains(sceneName))
            {
                Debug.Log("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            sceneToLoad = sceneName;
        }

        internal static void loadPending()
        {
            if (sceneToLoad == null) return;
            string sceneName = sceneToLoad;
            sceneToLoad = null;
            EngineHost.unloadScene();
            if (sceneLoaded != null) sceneLoaded(sceneName);
        }
    }
}
