// Stand-in for the Unity engine (UnityEngine): Transform — parent/children, local and world position, rotation, scale.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Each Transform keeps its parent and an ordered child list, and every read composes world
    /// position, rotation and lossy scale up the parent chain. SetParent moves the object between
    /// the parent's children and the scene's roots, then has the host recheck Awake and
    /// OnEnable/OnDisable.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform p;
        internal readonly List<Transform> children = new List<Transform>();
        internal Transform() { }

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get { return p == null ? localPosition : p.TransformPoint(localPosition); }
            set { localPosition = p == null ? value : p.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return p == null ? localRotation : p.rotation * localRotation; }
            set { localRotation = p == null ? value : Quaternion.Inverse(p.rotation) * value; }
        }
        public Vector3 lossyScale { get { return p == null ? localScale : Vector3.Scale(p.lossyScale, localScale); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 TransformPoint(Vector3 v) { return position + rotation * Vector3.Scale(lossyScale, v); }
        public Vector3 InverseTransformPoint(Vector3 v)
        {
            Vector3 d = Quaternion.Inverse(rotation) * (v - position), s = lossyScale;
            return new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
        }

        public Transform parent { get { return p; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        // "a/b" のようなパスも子をたどる
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            if (p != null) p.children.Remove(this); else m_Go.sceneData?.roots.Remove(m_Go);
            p = parent;
            if (p != null) { p.children.Add(this); m_Go.SetScene(p.m_Go.sceneData); }
            else m_Go.sceneData?.roots.Add(m_Go);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                var ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(ws.x / ps.x, ws.y / ps.y, ws.z / ps.z);
            }
            UnityHost.Refresh(m_Go);
        }
    }
}
