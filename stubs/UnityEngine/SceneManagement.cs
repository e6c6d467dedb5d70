// Stand-in for UnityEngine.SceneManagement: the active scene's name and scene loads (the host builds the scene, see Engine.SceneLoader).
using UnityStandIn;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string sceneName;
        internal Scene(string name) { sceneName = name; }
        public string name => sceneName ?? "";
    }

    public class SceneManager
    {
        public static Scene GetActiveScene() => new Scene(Engine.activeScene);

        // At the end of this frame: every scene object not kept by DontDestroyOnLoad is destroyed, then the scene is built.
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestScene(sceneName);
    }
}
