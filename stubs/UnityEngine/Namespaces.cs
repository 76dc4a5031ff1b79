// Stand-in for the Unity engine: its scene loading, and its UI namespaces, which the scripts name and do not use.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.next = sceneName;
    }
}

namespace UnityEngine.UI
{
    public class Button { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem { }
}
