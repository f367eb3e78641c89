// Stand-in for the Unity engine: scene loading. LoadScene takes effect at the end of the frame:
// every object not kept by DontDestroyOnLoad is destroyed, the scene becomes active and
// sceneLoaded fires; whoever plays the player's part builds the scene's objects in that event.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static string active = "";
        private static string pending;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = active };

        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void FinishLoad()
        {
            if (pending == null)
            {
                return;
            }
            string name = pending;
            pending = null;
            foreach (var go in GameObject.all.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList())
            {
                go.DestroyNow();
            }
            active = name;
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            pending = null;
            active = "";
        }
    }
}
