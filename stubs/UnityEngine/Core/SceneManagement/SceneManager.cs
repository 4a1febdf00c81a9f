// Stand-in for UnityEngine.SceneManagement.SceneManager: every scene is a blank placeholder scene
// (see SceneStandIn); a load finishes on the next frame.
namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene(SceneStandIn.Active); }

        public static void LoadScene(string sceneName) { SceneStandIn.Load(sceneName, null); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation();
            SceneStandIn.Load(sceneName, operation);
            return operation;
        }
    }
}
