// Stand-in for the Unity player loop: the objects of the loaded scenes, their messages, the frame
// (input, fixed steps with physics, Update, coroutines, animators, tweens, audio, destroys), scene
// loading by key, Instantiate and Destroy. The host drives it; the scripts never call it directly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class World
    {
        public const string DontDestroyScene = "DontDestroyOnLoad";
        public const float FrameTime = 1f / 60f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> pending = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> toDestroy = new List<(Object, float)>();
        static readonly List<Action> sceneOps = new List<Action>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<string> loadedScenes = new List<string>();
        static int building;
        static float fixedAccumulator;
        static string activeScene, buildingScene;

        /// <summary>Every line the game prints goes here and to the console.</summary>
        public static Action<string> Output = Console.WriteLine;
        /// <summary>Exceptions thrown by the scripts' messages; the frame goes on, as in Unity.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>While true, new GameObjects are assets (prefabs): they take no messages until copied.</summary>
        public static bool BuildingPrefab;

        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed).ToList();
        public static IReadOnlyList<string> LoadedScenes => loadedScenes;

        public static void Print(string line) => Output(line);

        /// <summary>Destroys everything and starts a fresh world: time, input, scenes, PlayerPrefs cache.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); pending.Clear(); coroutines.Clear(); toDestroy.Clear(); sceneOps.Clear();
            builders.Clear(); loadedScenes.Clear(); Exceptions.Clear();
            building = 0; fixedAccumulator = 0; activeScene = buildingScene = null; BuildingPrefab = false;
            Time.timeScale = 1; Time.fixedDeltaTime = 0.02f; Time._time = Time._unscaledTime = 0; Time.frameCount = 0;
            // A fixed seed, so every reset replays the same random numbers, while Unity seeds its
            // generator differently on each run.
            UnityEngine.Random.rng = new System.Random(0);
            Application.isQuitting = false;
            PlayerPrefs.Forget();
            Keyboard.Reset();
            UnityEngine.InputSystem.EnhancedTouch.Touch.Reset();
            UnityEngine.EventSystems.EventSystem.current = null;
            DG.Tweening.DOTween.tweens.Clear();
            Physics2D.Reset();
        }

        // ---------------- objects and messages ----------------

        internal static void Register(GameObject go)
        {
            go.isAsset = BuildingPrefab;
            go.scene = buildingScene ?? activeScene;
            if (!go.isAsset) objects.Add(go);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.isAsset) return;
            if (building > 0) { pending.Add(c); return; }
            Wake(c);
        }

        /// <summary>Awake (once) then OnEnable, when the object is active, as Unity does per script.</summary>
        static void Wake(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (!c.destroyed && !c.enableSent && (c is not Behaviour b || b.enabled) && c.gameObject.activeInHierarchy)
            {
                c.enableSent = true;
                Send(c, "OnEnable");
            }
        }

        static void Sleep(Component c)
        {
            if (!c.enableSent) return;
            c.enableSent = false;
            Send(c, "OnDisable");
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (building > 0 || go.isAsset) return;
            foreach (var g in Hierarchy(go).ToList())
            {
                foreach (var c in g.components.ToList())
                {
                    if (nowActive) Wake(c);
                    else { Sleep(c); if (c is MonoBehaviour m) StopCoroutines(m); }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (building > 0 || b.gameObject.isAsset || !b.awoken) return;
            if (b.enabled) Wake(b); else Sleep(b);
        }

        static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (var ch in go.transform.children.ToList())
                foreach (var g in Hierarchy(ch.gameObject)) yield return g;
        }

        /// <summary>Objects made between BeginBuild and EndBuild get Awake/OnEnable only at EndBuild,
        /// after the builder has wired their fields, as a loaded scene does.</summary>
        public static void BeginBuild() => building++;
        public static void EndBuild()
        {
            if (--building > 0) return;
            var list = pending.ToList();
            pending.Clear();
            foreach (var c in list) Wake(c);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo Find(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out var m)) return m;
            for (var k = t; k != null && k != typeof(Component) && m == null; k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(t, name)] = m;
        }

        internal static void Send(Component c, string name, object arg = null)
        {
            var m = Find(c.GetType(), name);
            if (m == null) return;
            Guard(() => m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null));
        }

        /// <summary>Runs a piece of script; an exception is printed and kept, and the frame goes on.</summary>
        public static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Exceptions.Add(e);
                Print($"Exception: {e.GetType().Name}: {e.Message}\n{e.StackTrace}");
            }
        }

        internal static void SendMessage(GameObject go, string name, object arg)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToList()) if (c is MonoBehaviour) Send(c, name, arg);
        }

        /// <summary>What Unity's serializer does for a new component or asset: null strings, arrays,
        /// lists, UnityEvents and [Serializable] classes in serialized fields get empty values.</summary>
        internal static void InitSerialized(object o)
        {
            foreach (var f in SerializedFields(o.GetType()))
            {
                if (f.GetValue(o) != null) continue;
                var t = f.FieldType;
                if (t == typeof(string)) f.SetValue(o, "");
                else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                else if (typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(t) ||
                         (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) ||
                         (t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsSerializable && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null && !typeof(Delegate).IsAssignableFrom(t)))
                    f.SetValue(o, Activator.CreateInstance(t));
            }
        }

        static IEnumerable<FieldInfo> SerializedFields(Type t)
        {
            for (var k = t; k != null && k != typeof(Component) && k != typeof(ScriptableObject) && k != typeof(Object); k = k.BaseType)
                foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    bool stub = k.Assembly == typeof(World).Assembly;
                    if (stub || f.IsPublic || f.IsDefined(typeof(SerializeField))) yield return f;
                }
        }

        // ---------------- coroutines ----------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines) if (co.owner == owner) co.stopped = true;
        }

        static void Step(Coroutine co)
        {
            while (!co.stopped && !co.finished)
            {
                var top = co.stack.Peek();
                bool more = false;
                Guard(() => more = top.MoveNext());
                if (co.stopped) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.finished = true; return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested && y is not YieldInstruction && !(y is IStandInOperation)) { co.stack.Push(nested); continue; }
                co.waitingOn = y;
                co.yieldFrame = Time.frameCount;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (co.yieldFrame >= Time.frameCount) return false;
            return co.waitingOn switch
            {
                null => true,
                YieldInstruction y => !y.KeepWaiting,
                IStandInOperation op => op.IsDone,
                _ => true,
            };
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.stopped || co.finished || co.owner.destroyed) { co.stopped = true; continue; }
                if (Ready(co)) Step(co);
            }
            coroutines.RemoveAll(c => c.stopped || c.finished);
        }

        // ---------------- the frame ----------------

        public static bool Quit => Application.isQuitting;

        /// <summary>Runs frames for the given seconds of real time.</summary>
        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < n && !Quit; i++) Frame();
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time._unscaledDeltaTime = FrameTime;
            Time._deltaTime = FrameTime * Time.timeScale;
            Time._unscaledTime += FrameTime;
            Time._time += Time._deltaTime;

            foreach (var op in sceneOps.ToList()) { sceneOps.Remove(op); op(); }
            RunStarts();

            fixedAccumulator += Time._deltaTime;
            int steps = 0;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0 && steps++ < 200)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                foreach (var c in Live()) if (Enabled(c)) Send(c, "FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }
            if (steps > 200) fixedAccumulator = 0;

            // Input events come after the fixed steps and before Update, as the Input System's
            // dynamic update delivers them.
            Keyboard.ProcessQueued();
            RunStarts();
            // This frame sends no LateUpdate, which Unity calls every frame after Update and
            // animation.
            foreach (var c in Live()) if (Enabled(c) && c.started) Send(c, "Update");
            RunCoroutines();
            foreach (var a in Live().OfType<Animator>()) if (Enabled(a)) Guard(() => a.Tick(Time._deltaTime));
            DG.Tweening.DOTween.Tick(Time._deltaTime);
            foreach (var s in Live().OfType<AudioSource>()) s.Tick(Time._unscaledDeltaTime);

            foreach (var d in toDestroy.ToList())
                if (d.at <= Time._time) { toDestroy.Remove(d); DestroyNow(d.obj); }
            objects.RemoveAll(o => o.destroyed);
        }

        static List<Component> Live() =>
            objects.Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components).ToList();

        static bool Enabled(Component c) =>
            !c.destroyed && c.awoken && c.gameObject.activeInHierarchy && (c is not Behaviour b || b.enabled);

        static void RunStarts()
        {
            foreach (var c in Live())
                if (c is MonoBehaviour && Enabled(c) && !c.started) { c.started = true; Send(c, "Start"); }
        }

        // ---------------- destroy and instantiate ----------------

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            toDestroy.Add((obj, t > 0 ? Time._time + t : float.MinValue));
        }

        static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                var all = Hierarchy(go).ToList();
                if (go.activeInHierarchy) ActiveChanged(go, false);
                foreach (var g in all)
                    foreach (var c in g.components.ToList())
                        if (c.awoken) Send(c, "OnDestroy");
                foreach (var g in all) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                Sleep(c);
                if (c is MonoBehaviour m) StopCoroutines(m);
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        internal static T Instantiate<T>(T original, Vector3? position, Transform parent) where T : Object
        {
            var srcGo = original as GameObject ?? (original as Component)?.gameObject
                        ?? throw new ArgumentException("Instantiate takes a GameObject or a component");
            var map = new Dictionary<Object, Object>();
            bool wasPrefab = BuildingPrefab;
            BuildingPrefab = false;
            BeginBuild();
            var saveScene = buildingScene;
            buildingScene = parent != null ? parent.root.gameObject.scene : buildingScene;
            GameObject Clone(GameObject src, Transform p)
            {
                var copy = new GameObject(src == srcGo ? src.name + "(Clone)" : src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
                copy.tag = src.tag; copy.layer = src.layer; copy.hideFlags = src.hideFlags;
                if (!src.activeSelf) copy.SetActive(false);
                map[src] = copy; map[src.transform] = copy.transform;
                foreach (var c in src.components.Skip(1)) map[c] = copy.AddComponent(c.GetType());
                if (p != null) copy.transform.SetParent(p, false);
                foreach (var ch in src.transform.children) Clone(ch.gameObject, copy.transform);
                return copy;
            }
            var root = Clone(srcGo, parent);
            foreach (var (src, dst) in map.ToList())
                if (src is Component sc) CopyFields(sc, (Component)dst, map);
            if (position.HasValue) root.transform.position = position.Value;
            buildingScene = saveScene;
            EndBuild();
            BuildingPrefab = wasPrefab;
            return (T)map[original];
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Transform st) { var dt = (Transform)dst; dt.localPosition = st.localPosition; dt.localScale = st.localScale; }
            if (src is RectTransform sr) { var dr = (RectTransform)dst; dr.sizeDelta = sr.sizeDelta; dr.pivot = sr.pivot; }
            if (src is Behaviour sb) ((Behaviour)dst).enabled = sb.enabled;
            if (src is Transform) return;
            foreach (var f in SerializedFields(src.GetType()))
            {
                var v = f.GetValue(src);
                if (v is Object o && map.TryGetValue(o, out var mapped)) v = mapped;
                // Lists, arrays and [Serializable] class values are assigned by reference, so the
                // clone shares them with the original, while Unity's Instantiate gives the clone
                // its own serialized copies.
                f.SetValue(dst, v);
            }
        }

        // ---------------- scenes ----------------

        /// <summary>The host's builder for a scene key: loading the key runs it.</summary>
        public static void RegisterScene(string key, Action build) => builders[key] = build;

        internal static void QueueSceneOp(Action op) => sceneOps.Add(op);

        internal static void LoadScene(string key, bool single)
        {
            if (single)
            {
                foreach (var s in loadedScenes.ToList()) UnloadScene(s);
                foreach (var go in objects.ToList())
                    if (go.transform.parent == null && go.scene != DontDestroyScene) DestroyNow(go);
            }
            // A key with no builder only prints a line, and the handle still completes as done;
            // Addressables fails the operation for a key it cannot resolve.
            if (!builders.TryGetValue(key, out var build))
            {
                Print($"Scene '{key}' has no builder in this host; nothing was loaded.");
                return;
            }
            loadedScenes.Add(key);
            if (single || activeScene == null) activeScene = key;
            var save = buildingScene;
            buildingScene = key;
            BeginBuild();
            Guard(build);
            buildingScene = save;
            EndBuild();
        }

        internal static void UnloadScene(string key)
        {
            loadedScenes.Remove(key);
            foreach (var go in objects.ToList())
                if (go.transform.parent == null && go.scene == key) DestroyNow(go);
        }

        /// <summary>Makes the given scene the one that new objects without a parent join.</summary>
        public static void SetBootScene(string key) { activeScene = key; if (!loadedScenes.Contains(key)) loadedScenes.Add(key); }
    }

    internal interface IStandInOperation { bool IsDone { get; } }
}
