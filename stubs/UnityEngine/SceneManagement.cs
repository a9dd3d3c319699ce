// Stand-in for the Unity engine: UnityEngine.SceneManagement.SceneManager.LoadSceneAsync (scenes the
// host registered with EngineHost.RegisterScene, by name or build index; loaded at the start of the
// next frame) and the UnityEngine.Events namespace, which src/ imports without using a member.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Done when the scene has loaded; null (and an error logged) for an unknown scene.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return EngineHost.RequestLoad(sceneBuildIndex);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return EngineHost.RequestLoad(sceneName);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
