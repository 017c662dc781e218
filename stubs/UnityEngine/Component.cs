// Stand-in for the Unity engine (UnityEngine): Component, Behaviour (enabled), MonoBehaviour (coroutines).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_Go;
        internal bool m_Awoken, m_Started, m_Live;   // m_Live: OnEnable 済みで OnDisable 前

        public GameObject gameObject { get { return m_Go; } }
        public Transform transform { get { return m_Go.transform; } }
        public string tag { get { return m_Go.tag; } set { m_Go.tag = value; } }


        public T GetComponent<T>() { return m_Go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_Go.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_Go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_Go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_Go.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return m_Go.GetComponentsInParent<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_Go.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set { if (m_Enabled == value) return; m_Enabled = value; UnityHost.RefreshComp(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return UnityHost.StartCoroutine(this, routine); }
    }
}
