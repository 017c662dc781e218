// Stand-in for the Unity engine (UnityEngine): Resources.Load of text files shipped beside the program
// ({AppContext.BaseDirectory}/Resources/<path>.txt|.json|.csv|.bytes), TextAsset, ScriptableObject.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Only TextAsset or Object requests load anything, unlike Unity, where other asset types load
    /// too. The first existing extension in the listed order wins.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) != typeof(TextAsset) && typeof(T) != typeof(Object)) return null;
            var file = new[] { ".txt", ".json", ".csv", ".bytes" }
                .Select(e => Path.Combine(AppContext.BaseDirectory, "Resources", path + e)).FirstOrDefault(File.Exists);
            return file == null ? null : (T)(Object)new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(path) };
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
    }
}
