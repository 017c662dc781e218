// Stand-in for the Unity engine (UnityEngine): UnityHost, the stand-in's own host (not Unity API).
// It plays Unity's part: scenes built by registered code, the frame loop on a simulated clock
// (Start, Update, coroutines, then pending scene loads), the lifecycle messages by reflection,
// injected touches and application pause.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// SceneData holds a scene's root objects and loaded flag. UnityHost keeps static lists of
    /// registered names and builders, loaded scenes, queued loads and coroutines, which Transform,
    /// SceneManager and Time also read. Reset unloads every scene, clears all of this state and
    /// reseeds Random with 0.
    /// </summary>
    internal class SceneData
    {
        public string name;
        public bool loaded = true;
        public readonly List<GameObject> roots = new List<GameObject>();
    }

    public static class UnityHost
    {
        internal const float DeltaTime = 1f / 60f;
        internal static int frame;
        internal static double now, levelLoaded;
        internal static readonly List<string> names = new List<string>();
        static readonly List<Action> builders = new List<Action>();
        internal static readonly List<SceneData> loaded = new List<SceneData>();
        internal static SceneData active;
        static SceneData building;
        static bool inFrame;
        static readonly List<(string, LoadSceneMode)> pending = new List<(string, LoadSceneMode)>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // 新しい GameObject の行き先: 組み立て中のシーン、なければアクティブなシーン
        internal static SceneData TargetScene
        {
            get
            {
                if (building != null) return building;
                if (active == null) loaded.Add(active = new SceneData { name = "" });
                return active;
            }
        }

        public static void Reset()
        {
            foreach (var s in loaded.ToList()) Unload(s);
            loaded.Clear(); names.Clear(); builders.Clear(); pending.Clear(); routines.Clear();
            active = building = null;
            inFrame = false; frame = 0; now = levelLoaded = 0;
            Input.Reset();
            Random.rng = new System.Random(0);
        }

        public static void RegisterScene(string name, Action build) { names.Add(name); builders.Add(build); }

        public static void Load(string name) { LoadNow(name, LoadSceneMode.Single); }

        internal static void LoadScene(string name, LoadSceneMode mode)
        {
            if (inFrame) pending.Add((name, mode)); else LoadNow(name, mode);
        }

        static void LoadNow(string name, LoadSceneMode mode)
        {
            int index = names.IndexOf(name);
            // Unity と同じく、ビルドリストにないシーンはエラーを出して読み込まない
            if (index < 0) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
            if (mode == LoadSceneMode.Single)
            {
                foreach (var s in loaded.ToList()) Unload(s);
                loaded.Clear(); active = null; levelLoaded = now;
            }
            var scene = new SceneData { name = name };
            loaded.Add(scene);
            if (active == null) active = scene;
            var outer = building;
            building = scene;
            try { builders[index](); } finally { building = outer; }
            foreach (var root in scene.roots.ToList()) Refresh(root);   // ローダーと同じく、組み立て後に Awake/OnEnable
        }

        static void Unload(SceneData s)
        {
            foreach (var root in s.roots.ToList()) Destroy(root);
            s.loaded = false;
        }

        /// <summary>A GameObject in no scene (a prefab asset): no lifecycle runs on it.</summary>
        public static GameObject CreatePrefab(string name) { return new GameObject(name, null); }

        public static void Step(int frames = 1)
        {
            for (int f = 0; f < frames; f++)
            {
                inFrame = true;
                frame++;
                now = frame * (double)DeltaTime;
                Input.NextFrame();
                var all = AllObjects().SelectMany(g => g.comps).ToList();
                foreach (var c in all)
                    if (c.m_Live && !c.m_Started)
                    {
                        c.m_Started = true;
                        Call(c, "Start", null, out var r);
                        if (r is IEnumerator e) StartCoroutine((MonoBehaviour)c, e);
                    }
                // Only Update is sent each frame; unlike Unity, no FixedUpdate or LateUpdate
                // message is called.
                foreach (var c in all)
                    if (c.m_Live && c.m_Started) Call(c, "Update");
                foreach (var r in routines.ToList())
                    if (!r.done && Ready(r)) Advance(r);
                inFrame = false;
                while (pending.Count > 0)
                {
                    var (name, mode) = pending[0];
                    pending.RemoveAt(0);
                    LoadNow(name, mode);
                }
            }
        }

        public static void Run(float seconds) { Step((int)Math.Ceiling(seconds / DeltaTime - 1e-4)); }

        /// <summary>The touch is in Input.touches during the next frame only.</summary>
        public static void Touch(Vector2 screenPos, TouchPhase phase) { Input.Inject(new Touch { position = screenPos, phase = phase }); }

        public static void Tap(Vector2 screenPos)
        {
            Touch(screenPos, TouchPhase.Began); Step();
            Touch(screenPos, TouchPhase.Ended); Step();
        }

        public static void Pause(bool paused)
        {
            foreach (var c in AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.comps).ToList())
                if (c.m_Awoken) Call(c, "OnApplicationPause", paused);
        }

        // ---- 階層 ----
        internal static IEnumerable<GameObject> AllObjects()
        {
            return loaded.SelectMany(s => s.roots.ToList()).SelectMany(Tree);
        }
        static IEnumerable<GameObject> Tree(GameObject go)
        {
            return new[] { go }.Concat(go.transform.children.ToList().SelectMany(t => Tree(t.gameObject)));
        }

        // Instantiate の複製を置く
        internal static void Place(GameObject copy, Transform parent)
        {
            var s = parent != null ? parent.gameObject.sceneData : TargetScene;
            copy.SetScene(s);
            if (parent != null) { copy.transform.p = parent; parent.children.Add(copy.transform); }
            else s.roots.Add(copy);
            Refresh(copy);
        }

        // ---- ライフサイクル ----
        // 有効/無効の変化に合わせて Awake (初回) と OnEnable/OnDisable を呼び、非アクティブならコルーチンを止める
        internal static void Refresh(GameObject go)
        {
            foreach (var c in go.comps.ToList()) RefreshComp(c);
            if (!go.activeInHierarchy) StopCoroutines(r => r.owner.m_Go == go);
            foreach (var t in go.transform.children.ToList()) Refresh(t.gameObject);
        }

        internal static void RefreshComp(Component c)
        {
            var s = c.m_Go.sceneData;
            if (c.destroyed || s == null || s == building || !s.loaded) return;
            if (c.m_Go.activeInHierarchy && !c.m_Awoken) { c.m_Awoken = true; Call(c, "Awake"); }
            bool on = c.m_Go.activeInHierarchy && !c.destroyed && (!(c is Behaviour b) || b.enabled);
            if (on != c.m_Live) { c.m_Live = on; Call(c, on ? "OnEnable" : "OnDisable"); }
        }

        /// <summary>
        /// Destruction happens at once here, with OnDisable and OnDestroy called inside this call
        /// and the object removed from its parent or scene. Unity's Object.Destroy, by contrast,
        /// waits until after the current Update loop.
        /// </summary>
        internal static void Destroy(Object o)
        {
            if (o is GameObject go)
            {
                var p = go.transform.parent;
                if (p != null) p.children.Remove(go.transform); else go.sceneData?.roots.Remove(go);
                Kill(go);
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c.m_Live) { c.m_Live = false; Call(c, "OnDisable"); }
                StopCoroutines(r => r.owner == c);
                if (c.m_Awoken) Call(c, "OnDestroy");
                c.destroyed = true;
                c.m_Go.comps.Remove(c);
            }
            else if (!(o is Transform)) o.destroyed = true;
        }

        static void Kill(GameObject go)
        {
            foreach (var c in go.comps.ToList())
                if (c.m_Live) { c.m_Live = false; Call(c, "OnDisable"); }
            StopCoroutines(r => r.owner.m_Go == go);
            foreach (var t in go.transform.children.ToList()) Kill(t.gameObject);
            foreach (var c in go.comps.ToList())
            {
                if (c.m_Awoken) Call(c, "OnDestroy");
                c.destroyed = true;
            }
            go.destroyed = true;
        }

        internal static bool Call(Component c, string name, object arg = null) { return Call(c, name, arg, out _); }

        // 宣言された型から基底へ、private も含めて最初に見つかったもの (一番派生したもの) を呼ぶ
        internal static bool Call(Component c, string name, object arg, out object result)
        {
            var key = (c.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = key.Item1; m == null && t != typeof(Object); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[key] = m;
            }
            // DoNotWrapExceptions lets an exception thrown by a message escape Step and end the
            // frame there. Unity instead logs an exception from one script's message and goes on
            // with the other objects.
            result = m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
            return m != null;
        }

        // ---- コルーチン ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.m_Go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            routines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (var r in routines.Where(r => match(r)).ToList()) { r.done = true; routines.Remove(r); }
        }

        static bool Ready(Coroutine c)
        {
            switch (c.wait)
            {
                case Coroutine inner: return inner.done;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case WaitForSeconds _: return now >= c.until - 1e-6;
                default: return c.frame < frame;
            }
        }

        // 次の待ちまで進める。入れ子の IEnumerator はコルーチンとして起こして待つ
        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                bool more;
                try { more = c.routine.MoveNext(); }
                catch { StopCoroutines(r => r == c); throw; }
                if (!more)
                {
                    c.done = true;
                    routines.Remove(c);
                    foreach (var w in routines.Where(r => r.wait == c).ToList()) if (!w.done) Advance(w);
                    return;
                }
                var y = c.routine.Current;
                if (y is IEnumerator e && !(y is CustomYieldInstruction)) y = StartCoroutine(c.owner, e);
                c.wait = y; c.frame = frame;
                if (y is WaitForSeconds ws) c.until = now + ws.seconds;
                if (!(y is Coroutine inner && inner.done)) return;
            }
        }
    }
}
