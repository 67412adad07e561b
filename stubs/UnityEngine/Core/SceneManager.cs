// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine): loads run the builder the host
// registered (Engine.RegisterScene) at the end of the frame, after destroying what is not DontDestroyOnLoad.
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            if (!Engine.HasScene(sceneName)) { Unknown(sceneName); return; }
            Engine.RequestScene(sceneName);
        }

        /// <summary>Progress rises to 0.9 over three frames; the scene loads at the end of the next frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Engine.HasScene(sceneName)) { Unknown(sceneName); return null; }
            var op = new AsyncOperation(sceneName);
            Engine.asyncOps.Add(op);
            return op;
        }

        static void Unknown(string name) =>
            Engine.Log("Error: LoadScene: no scene registered as '" + name + "'.");
    }
}
