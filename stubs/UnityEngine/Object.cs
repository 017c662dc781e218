// Stand-in for the Unity engine (UnityEngine): Object — names, Unity's null for destroyed objects,
// Instantiate (deep copy of a hierarchy, references inside it pointed at the copies), Destroy, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        string objname = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.objname : objname; }
            set { if (this is Component c) c.gameObject.objname = value; else objname = value; }
        }

        static bool Alive(Object o) { return !(o is null) && !o.destroyed; }
        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b) { return Alive(a) && Alive(b) ? ReferenceEquals(a, b) : Alive(a) == Alive(b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o is null && destroyed); }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static Object Instantiate(Object original) { return Instantiate(original, null); }

        // 複製は親の下 (なければ今のシーンの直下) に置かれ、生きたシーンなら Awake/OnEnable が走る
        public static Object Instantiate(Object original, Transform parent)
        {
            // Only a GameObject or a component can be copied here, since any other Object fails
            // this cast with an InvalidCastException, unlike Unity, which also instantiates assets
            // such as ScriptableObjects.
            var src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(src, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, pair.Value, c.GetType(), map, 0);
            copy.name = src.name + "(Clone)";
            UnityHost.Place(copy, parent);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name, null) { layer = src.layer, tag = src.tag };
            dst.activeSelf = src.activeSelf;
            Transform s = src.transform, d = dst.transform;
            d.localPosition = s.localPosition; d.localRotation = s.localRotation; d.localScale = s.localScale;
            map[src] = dst; map[s] = d;
            foreach (var c in src.comps)
                if (!(c is Transform))
                {
                    var n = (Component)Activator.CreateInstance(c.GetType(), true);   // フィールド初期化子はここで走る
                    n.m_Go = dst; dst.comps.Add(n); map[c] = n;
                }
            foreach (var child in s.children)
            {
                var cd = CloneTree(child.m_Go, map).transform;
                cd.p = d; d.children.Add(cd);
            }
            return dst;
        }

        // シリアライズされるフィールド (public か [SerializeField]、継承分も) だけを写す
        static void CopyFields(object src, object dst, Type t, Dictionary<Object, Object> map, int depth)
        {
            for (; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Storable(f.FieldType))
                        f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth));
        }

        static bool Storable(Type t)
        {
            // Every value type passes here, even a struct without [Serializable], which this stub
            // copies into the clone but Unity would not serialize and would leave at its initial
            // value.
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Nested containers pass these checks, so an array of arrays or a List of Lists is
            // copied here, unlike Unity, which does not serialize nested containers.
            if (t.IsArray) return t.GetArrayRank() == 1 && Storable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Storable(t.GetGenericArguments()[0]);
            return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
        }

        static object CopyValue(object v, Type t, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || t.IsValueType || v is string) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (depth > 10) return null;
            if (t.IsArray)
            {
                var a = (Array)v;
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), t.GetElementType(), map, depth + 1), i);
                return r;
            }
            if (v is IList list)
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (var e in list) r.Add(CopyValue(e, t.GetGenericArguments()[0], map, depth + 1));
                return r;
            }
            var rt = v.GetType();
            var n = rt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(rt, true) : RuntimeHelpers.GetUninitializedObject(rt);
            CopyFields(v, n, rt, map, depth + 1);
            return n;
        }

        public static void Destroy(Object obj) { if (obj) UnityHost.Destroy(obj); }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return UnityHost.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>()).ToArray();
        }
    }
}
