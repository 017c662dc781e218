// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes built by code, registered in build order with UnityHost.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Scene wraps a host SceneData reference and compares by that reference. SceneManager and
    /// SceneUtility read the host's loaded list, active scene and registered names.
    /// </summary>
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly SceneData d;
        internal Scene(SceneData d) { this.d = d; }

        public string name { get { return d?.name; } }
        public bool isLoaded { get { return d != null && d.loaded; } }
        public GameObject[] GetRootGameObjects() { return d.roots.ToArray(); }

        public static bool operator ==(Scene a, Scene b) { return a.d == b.d; }
        public static bool operator !=(Scene a, Scene b) { return a.d != b.d; }
        public override bool Equals(object o) { return o is Scene s && s.d == d; }
        public override int GetHashCode() { return d?.GetHashCode() ?? 0; }
    }

    public static class SceneManager
    {
        public static int sceneCountInBuildSettings { get { return UnityHost.names.Count; } }
        public static Scene GetActiveScene() { return new Scene(UnityHost.active); }
        public static Scene GetSceneByName(string name) { return new Scene(UnityHost.loaded.FirstOrDefault(s => s.name == name)); }

        // フレームの中なら、そのフレームの終わりに読み込む
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { UnityHost.LoadScene(sceneName, mode); }
    }

    public static class SceneUtility
    {
        // ビルド順 = UnityHost.RegisterScene の順。パスは "Assets/Scenes/<名前>.unity"
        public static string GetScenePathByBuildIndex(int buildIndex)
        {
            return buildIndex >= 0 && buildIndex < UnityHost.names.Count ? "Assets/Scenes/" + UnityHost.names[buildIndex] + ".unity" : "";
        }
    }
}
