// Stand-in for the Unity engine (UnityEngine): GameObject — components, activation, the hierarchy searches, messages.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal SceneData sceneData;   // null: プレハブ (どのシーンにも属さない)

        public Transform transform { get; }
        /// <summary>
        /// Any int is kept here; Unity accepts only layers 0 to 31 and logs an error for any other
        /// value.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted here; Unity throws when the tag is not defined in its tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public Scene scene { get { return new Scene(sceneData); } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, UnityHost.TargetScene) { }
        internal GameObject(string name, SceneData scene)
        {
            this.name = name;
            transform = new Transform { m_Go = this };
            comps.Add(transform);
            sceneData = scene;
            scene?.roots.Add(this);
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            UnityHost.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_Go = this;
            comps.Add(c);
            UnityHost.RefreshComp(c);
            return c;
        }

        public T GetComponent<T>() { return comps.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }

        IEnumerable<GameObject> Below(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var t in transform.children.ToList())
                foreach (var g in t.gameObject.Below(includeInactive)) yield return g;
        }
        IEnumerable<GameObject> Above(bool includeInactive)
        {
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) yield return t.gameObject;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Below(includeInactive).SelectMany(g => g.comps.OfType<T>()).ToArray(); }
        public T GetComponentInParent<T>() { return GetComponentsInParent<T>().FirstOrDefault(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return Above(includeInactive).SelectMany(g => g.comps.OfType<T>()).ToArray(); }

        // 名前のメソッドを全コンポーネントに (アニメーションイベントもこれ)
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (var c in comps.ToList())
                received |= UnityHost.Call(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        internal void SetScene(SceneData s)
        {
            sceneData = s;
            foreach (var t in transform.children) t.gameObject.SetScene(s);
        }
    }
}
