// Stand-in for the Unity player loop (Unity engine): frame stepping, lifecycle messages, coroutines, Invoke,
// destruction at end of frame, scene loads, scene wiring. Driven by the host and tests (not a Unity API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // ---- public API (host / tests) ----
        public static event Action OnUpdate;
        public static event Action<string> OnLog;
        /// <summary>Raised at the end of Reset (stand-ins with static state, e.g. tweens, clear themselves).</summary>
        public static event Action OnReset;
        /// <summary>Raised after a scene builder has run (the host notes a scene loaded again under its name).</summary>
        public static event Action<string> OnSceneLoaded;
        public static bool quitRequested;
        public static bool echoLog = true;
        public static string activeScene { get; private set; }
        public static string dataFolder
        {
            get { if (_dataFolder == null) SetDataFolder(Path.Combine(Path.GetTempPath(), "unity-standin-data")); return _dataFolder; }
        }

        public static void Log(string line)
        {
            if (echoLog) Console.Out.WriteLine(line);
            OnLog?.Invoke(line);
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void Reset(string folder)
        {
            foreach (var go in gameObjects.ToArray())
                if (go.transform.parentT == null && go != assetRoot && !go.destroyed) DestroyNow(go);
            pendingDestroy.Clear(); pendingScene = null; asyncOps.Clear();
            coroutines.Clear(); invokes.Clear();
            Compact();
            Time.Reset(); Input.Reset(); Resources.ResetLoaded();
            SetDataFolder(folder);
            PlayerPrefs.Reset();
            quitRequested = false; activeScene = null;
            SafeInvoke(OnReset);
        }

        public static void Step() => Step(Time.fixedDeltaTime);

        public static void Step(float dt)
        {
            Time.BeginFrame(dt);
            Input.BeginFrame();
            RunStarts();
            while (Time.BeginFixedStep())
            {
                foreach (var c in components.ToArray())
                    if (c.started && c.live) Call(c, Messages(c).FixedUpdate);
                try { Physics2D.Step(Time.fixedDeltaTime); } catch (Exception e) { LogException(e); }
                ResumeCoroutines(WaitKind.Fixed);
                Time.EndFixedStep();
            }
            RunStarts();
            foreach (var c in components.ToArray())
                if (c.started && c.live) Call(c, Messages(c).Update);
            ResumeCoroutines(WaitKind.NextFrame);
            RunInvokes();
            SafeInvoke(OnUpdate);
            foreach (var c in components.ToArray())
                if (c.started && c.live) Call(c, Messages(c).LateUpdate);
            ResumeCoroutines(WaitKind.EndOfFrame);
            EndOfFrame();
        }

        public static void Run(float seconds)
        {
            double end = Time.ut + seconds - 1e-6;
            while (Time.ut < end) Step();
        }

        /// <summary>A GameObject parked under the hidden inactive asset root: no lifecycle, invisible to Find.</summary>
        public static GameObject NewPrefab(string name)
        {
            if (assetRoot == null || assetRoot.destroyed)
            {
                assetRoot = new GameObject("[Assets]");
                assetRoot.active = false;
            }
            return new GameObject(name, assetRoot.transform, typeof(Transform));
        }

        /// <summary>Fills null serialized Component/GameObject fields with new child objects, recursively.</summary>
        public static void Wire(GameObject root)
        {
            foreach (var c in root.GetComponentsInChildren<Component>(true))
                WireComponent(c, new HashSet<Type>(), 0);
        }

        /// <summary>Calls `method` (any access, any base class) on the enabled MonoBehaviours of target's GameObject.</summary>
        public static void SendMessage(Component target, string method, object arg) => SendMessage(target.gameObject, method, arg, true);

        // ---- internals ----
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static readonly List<AsyncOperation> asyncOps = new List<AsyncOperation>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pendingScene, _dataFolder;
        internal static GameObject assetRoot;
        [ThreadStatic] internal static GameObject constructingOwner;
        static readonly Assembly stubs = typeof(Engine).Assembly;

        static void SetDataFolder(string folder)
        {
            _dataFolder = Path.GetFullPath(folder);
            Directory.CreateDirectory(_dataFolder);
        }

        internal static void SafeInvoke(Action a)
        {
            if (a == null) return;
            foreach (Action d in a.GetInvocationList())
                try { d(); } catch (Exception e) { LogException(e); }
        }

        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            var stack = (e.StackTrace ?? "").Split('\n').Select(s => s.TrimEnd()).Where(s => s.Length > 0 && !s.Contains(" System.Reflection.") && !s.Contains(" InvokeStub_")).Take(4);
            Log("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + string.Join("\n", stack));
        }

        // ---- lifecycle ----
        internal sealed class MessageSet
        {
            public MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy;
        }
        static readonly Dictionary<Type, MessageSet> messageCache = new Dictionary<Type, MessageSet>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> methodCache = new Dictionary<(Type, string, Type), MethodInfo>();

        internal static MessageSet Messages(object c)
        {
            var t = c.GetType();
            if (!messageCache.TryGetValue(t, out var m))
                messageCache[t] = m = new MessageSet
                {
                    Awake = FindMethod(t, "Awake"), OnEnable = FindMethod(t, "OnEnable"), Start = FindMethod(t, "Start"),
                    Update = FindMethod(t, "Update"), FixedUpdate = FindMethod(t, "FixedUpdate"),
                    LateUpdate = FindMethod(t, "LateUpdate"), OnDisable = FindMethod(t, "OnDisable"),
                    OnDestroy = FindMethod(t, "OnDestroy"),
                };
            return m;
        }

        /// <summary>Most derived declaration of a method named `name` taking no argument, or one argument accepting argType.</summary>
        internal static MethodInfo FindMethod(Type type, string name, Type argType = null)
        {
            var key = (type, name, argType);
            if (methodCache.TryGetValue(key, out var found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    if (argType != null && ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(argType)) { found = m; break; }
                    if (ps.Length == 0 && found == null) found = m;
                }
            return methodCache[key] = found;
        }

        internal static void Call(object target, MethodInfo m, params object[] args)
        {
            if (m == null) return;
            try
            {
                // IEnumerator Start() and message handlers run as coroutines, as in Unity
                if (m.Invoke(target, m.GetParameters().Length == 0 ? null : args) is IEnumerator routine && target is MonoBehaviour mb)
                    mb.StartCoroutine(routine);
            }
            catch (Exception e) { LogException(e); }
        }

        internal static bool IsEnabled(Component c) => !(c is Behaviour b) || b.enabledFlag;

        /// <summary>Brings a component's Awake/OnEnable/OnDisable state in line with its GameObject and enabled flag.</summary>
        internal static void Refresh(Component c)
        {
            if (c.destroyed || c.dying || building > 0) return;
            var go = c.gameObject;
            if (!c.awakened && go.activeInHierarchy)
            {
                c.awakened = true;
                Call(c, Messages(c).Awake);
            }
            bool want = c.awakened && !c.dying && !c.destroyed && IsEnabled(c) && go.activeInHierarchy;
            if (want && !c.live) { c.live = true; Call(c, Messages(c).OnEnable); }
            else if (!want && c.live) { c.live = false; Call(c, Messages(c).OnDisable); }
            if (c is MonoBehaviour mb && !go.activeInHierarchy) mb.StopAllCoroutines();
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (var c in go.components.ToArray()) if (c.gameObject == go) Refresh(c);
            foreach (var child in go.transform.children.ToArray()) RefreshTree(child.gameObject);
        }

        static void RunStarts()
        {
            foreach (var c in components.ToArray())
                if (!c.started && c.live)
                {
                    c.started = true;
                    Call(c, Messages(c).Start);
                }
        }

        internal static Component NewComponent(GameObject go, Type t)
        {
            var prev = constructingOwner;
            constructingOwner = go;
            try
            {
                var c = (Component)Activator.CreateInstance(t, true);
                c.gameObject = go;
                go.components.Add(c);
                components.Add(c);
                return c;
            }
            finally { constructingOwner = prev; }
        }

        /// <summary>Components (or GameObjects) of type T on active scene objects, in creation order.</summary>
        internal static IEnumerable<T> FindAll<T>() where T : Object
        {
            foreach (var go in gameObjects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (go is T g) yield return g;
                foreach (var c in go.components.ToArray()) if (c is T t && !c.destroyed) yield return t;
            }
        }

        // ---- destruction / end of frame ----
        internal static void ScheduleDestroy(Object o)
        {
            if (o is null || o.destroyed) return;
            pendingDestroy.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject go)
            {
                var all = new List<GameObject>();
                Collect(go, all);
                foreach (var g in all) foreach (var c in g.components) c.dying = true;
                foreach (var g in all)
                    foreach (var c in g.components.ToArray())
                    {
                        if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                        if (c.live) { c.live = false; Call(c, Messages(c).OnDisable); }
                    }
                foreach (var g in all)
                    foreach (var c in g.components.ToArray())
                        if (c.awakened) Call(c, Messages(c).OnDestroy);
                foreach (var g in all)
                {
                    foreach (var c in g.components) c.destroyed = true;
                    g.destroyed = true;
                }
                go.transform.parentT?.children.Remove(go.transform);
                go.transform.parentT = null;
            }
            else if (o is Component c)
            {
                if (c is Transform) { Log("Error: Destroy of the Transform of '" + c.name + "' ignored; destroy its GameObject."); return; }
                c.dying = true;
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                if (c.live) { c.live = false; Call(c, Messages(c).OnDisable); }
                if (c.awakened) Call(c, Messages(c).OnDestroy);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (var child in go.transform.children) Collect(child.gameObject, into);
        }

        static void EndOfFrame()
        {
            FlushDestroy();
            foreach (var op in asyncOps.ToArray()) op.Tick();
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                LoadSceneNow(name);
            }
            Compact();
        }

        static void FlushDestroy()
        {
            for (int guard = 0; pendingDestroy.Count > 0 && guard < 100; guard++)
            {
                var list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
        }

        static void Compact()
        {
            gameObjects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
            coroutines.RemoveAll(c => c.done);
            invokes.RemoveAll(i => i.canceled || i.owner.destroyed);
        }

        // ---- scenes ----
        internal static bool HasScene(string name) => name != null && scenes.ContainsKey(name);

        internal static void RequestScene(string name) => pendingScene = name;

        internal static void LoadSceneNow(string name)
        {
            foreach (var go in gameObjects.ToArray())
                if (!go.destroyed && go.transform.parentT == null && !go.dontDestroyOnLoad && go != assetRoot) DestroyNow(go);
            FlushDestroy();
            Time.levelT = 0;
            activeScene = name;
            try { scenes[name](); } catch (Exception e) { LogException(e); }
            OnSceneLoaded?.Invoke(name);
        }

        // ---- coroutines ----
        internal enum WaitKind { None, NextFrame, Seconds, Fixed, EndOfFrame, Coroutine, Async }

        /// <summary>Runs a coroutine until its next yield and records what it waits for.</summary>
        internal static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0) { Finish(co); return; }
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); Finish(co); return; }
                if (co.done) return;
                if (!moved) { co.stack.Pop(); continue; }
                var y = top.Current;
                co.frame = Time.frameCount;
                co.waitObj = y;
                switch (y)
                {
                    case WaitForSeconds ws: co.kind = WaitKind.Seconds; co.until = Time.CurrentTime + ws.seconds; return;
                    case WaitForFixedUpdate _: co.kind = WaitKind.Fixed; return;
                    case WaitForEndOfFrame _: co.kind = WaitKind.EndOfFrame; return;
                    case Coroutine _: co.kind = WaitKind.Coroutine; return;
                    case AsyncOperation _: co.kind = WaitKind.Async; return;
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    default: co.kind = WaitKind.NextFrame; return;
                }
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            co.owner?.running.Remove(co);
            foreach (var waiting in coroutines.ToArray()) // a parent waiting on this one goes on at once
                if (!waiting.done && waiting.kind == WaitKind.Coroutine && waiting.waitObj == co) Advance(waiting);
        }

        static void ResumeCoroutines(WaitKind phase)
        {
            var ready = new List<Coroutine>();
            foreach (var co in coroutines)
            {
                if (co.done) continue;
                bool due;
                if (phase == WaitKind.Fixed) due = co.kind == WaitKind.Fixed;
                else if (phase == WaitKind.EndOfFrame) due = co.kind == WaitKind.EndOfFrame;
                else if (co.frame >= Time.frameCount) due = false;
                else switch (co.kind)
                {
                    case WaitKind.NextFrame: due = true; break;
                    case WaitKind.Seconds: due = Time.CurrentTime + 1e-5 >= co.until; break;
                    case WaitKind.Coroutine: due = ((Coroutine)co.waitObj).done; break;
                    case WaitKind.Async: due = ((AsyncOperation)co.waitObj).isDone; break;
                    default: due = false; break;
                }
                if (due) ready.Add(co);
            }
            foreach (var co in ready) if (!co.done) Advance(co);
        }

        // ---- Invoke ----
        internal sealed class InvokeEntry
        {
            public MonoBehaviour owner; public string method; public double until; public bool canceled;
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (inv.canceled || inv.owner.destroyed || Time.CurrentTime + 1e-5 < inv.until) continue;
                inv.canceled = true;
                var m = FindMethod(inv.owner.GetType(), inv.method);
                if (m == null) Log("Error: Invoke: " + inv.owner.GetType().Name + " has no method " + inv.method + ".");
                else Call(inv.owner, m);
            }
        }

        // ---- messages ----
        internal static void SendMessage(GameObject go, string method, object arg, bool enabledOnly)
        {
            if (go == null) return;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.destroyed || (enabledOnly && !mb.enabled)) continue;
                var m = FindMethod(c.GetType(), method, arg?.GetType() ?? typeof(object));
                Call(c, m, arg);
            }
        }

        // ---- serialized fields (shared by Instantiate, Wire and Resources tables) ----
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly HashSet<Type> engineTypes = new HashSet<Type>
        {
            typeof(Object), typeof(GameObject), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour),
            typeof(Transform), typeof(RectTransform), typeof(ScriptableObject),
        };

        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized &&
            (f.IsPublic || f.IsDefined(typeof(SerializeField), true) ||
             f.GetCustomAttributes(true).Any(a => a.GetType().Name == "OdinSerializeAttribute"));

        /// <summary>Fields copied by Instantiate: serialized fields of game types, all fields of stand-in types.</summary>
        internal static FieldInfo[] CopiedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && !engineTypes.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.DeclaringType.Assembly == stubs || t.IsValueType) list.Add(f);
                    else if (IsSerialized(f) && !typeof(Delegate).IsAssignableFrom(f.FieldType)) list.Add(f);
                }
            return fieldCache[type] = list.ToArray();
        }

        /// <summary>Serialized fields (public or [SerializeField], instance) of the type and its bases, derived first.</summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            var seen = new HashSet<string>();
            for (var t = type; t != null && t != typeof(object) && !engineTypes.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f) && seen.Add(f.Name)) yield return f;
        }

        // ---- Instantiate ----
        internal static int building;

        internal static Object Clone(Object original, Transform parent, bool worldStays, bool placed, Vector3 pos, Quaternion rot)
        {
            if (original is null || original.destroyed) throw new ArgumentException("Instantiate: the original is null or destroyed.");
            var map = new Dictionary<object, object>(RefEq.Instance);
            if (original is GameObject || original is Component)
            {
                var src = original as GameObject ?? ((Component)original).gameObject;
                GameObject root;
                building++;
                try
                {
                    root = CloneTree(src, parent, map);
                    root.name = src.name + "(Clone)";
                    if (parent == null || worldStays) { root.transform.position = src.transform.position; root.transform.rotation = src.transform.rotation; }
                    if (placed) { root.transform.position = pos; root.transform.rotation = rot; }
                    foreach (var pair in map.ToArray())
                        if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
                }
                finally { building--; }
                RefreshTree(root);
                return (Object)map[original];
            }
            Object copy;
            if (original is ScriptableObject)
            {
                copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                CopyFields(original, copy, map);
            }
            else
            {
                copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.NewId();
            }
            copy.name = original.name + "(Clone)";
            if (copy is ScriptableObject so) so.Initialize();
            return copy;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, parent, src.transform.GetType())
            {
                tag = src.tag, layer = src.layer, active = src.active,
            };
            go.transform.CopyFrom(src.transform);
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = NewComponent(go, c.GetType());
                if (c is Behaviour b) ((Behaviour)nc).enabledFlag = b.enabledFlag;
                map[c] = nc;
            }
            foreach (var child in src.transform.children.ToArray()) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in CopiedFields(from.GetType()))
                f.SetValue(to, DeepCopy(f.GetValue(from), map));
        }

        static object DeepCopy(object v, Dictionary<object, object> map)
        {
            // A null field stays null in the clone here, while Unity's serializer gives a field of
            // a plain serializable class type a new instance when it instantiates.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal || v is Type || v is Delegate) return v;
            if (t.IsValueType)
            {
                if (t.Assembly == stubs || t.Namespace?.StartsWith("System") == true) return v;
                foreach (var f in CopiedFields(t))
                    if (!f.FieldType.IsPrimitive) f.SetValue(v, DeepCopy(f.GetValue(v), map));
                return v;
            }
            // A plain object reached twice maps to one copy, so shared references survive cloning
            // here, whereas Unity's serializer, without SerializeReference, writes each reference
            // as its own separate copy.
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Array arr)
            {
                // Arrays of any rank are copied here, while Unity's serializer handles only
                // one-dimensional arrays and leaves multidimensional array fields out of a clone.
                var lengths = Enumerable.Range(0, arr.Rank).Select(arr.GetLength).ToArray();
                var na = Array.CreateInstance(t.GetElementType(), lengths);
                map[v] = na;
                var idx = new int[arr.Rank];
                for (int n = 0; n < arr.Length; n++)
                {
                    for (int r = arr.Rank - 1, k = n; r >= 0; r--) { idx[r] = k % lengths[r]; k /= lengths[r]; }
                    na.SetValue(DeepCopy(arr.GetValue(idx), map), idx);
                }
                return na;
            }
            bool system = t.Namespace?.StartsWith("System") == true;
            // Dictionaries are copied entry by entry here, though Unity's serializer skips
            // dictionary fields, so under Unity a clone keeps only what its constructor or field
            // initializer set.
            if (v is IDictionary dict && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                map[v] = nd;
                foreach (DictionaryEntry e in dict) nd[DeepCopy(e.Key, map)] = DeepCopy(e.Value, map);
                return nd;
            }
            if (v is IEnumerable seq && system)
            {
                var add = t.GetMethod("Add", BindingFlags.Instance | BindingFlags.Public);
                if (add == null || add.GetParameters().Length != 1 || t.GetConstructor(Type.EmptyTypes) == null) return v;
                var nl = Activator.CreateInstance(t);
                map[v] = nl;
                foreach (var item in seq) add.Invoke(nl, new[] { DeepCopy(item, map) });
                return nl;
            }
            if (system) return v;
            object copy;
            try { copy = Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { copy = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(t); }
            map[v] = copy;
            CopyFields(v, copy, map);
            return copy;
        }

        sealed class RefEq : IEqualityComparer<object>
        {
            public static readonly RefEq Instance = new RefEq();
            public new bool Equals(object a, object b) => ReferenceEquals(a, b);
            public int GetHashCode(object o) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o);
        }

        // ---- Wire ----
        static void WireComponent(Component c, HashSet<Type> path, int depth)
        {
            if (depth > 6 || c.destroyed) return;
            var here = new HashSet<Type>(path) { c.GetType() };
            foreach (var f in SerializedFields(c.GetType()))
            {
                if (f.DeclaringType.Assembly == stubs) continue;
                var ft = f.FieldType;
                bool isGo = ft == typeof(GameObject);
                if (!isGo && (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract || ft.ContainsGenericParameters)) continue;
                if (here.Contains(ft) || !((Object)f.GetValue(c) == null)) continue;
                var parent = c.transform;
                var child = new GameObject(f.Name, parent, parent is RectTransform ? typeof(RectTransform) : typeof(Transform));
                f.SetValue(c, isGo ? (Object)child : child.AddComponent(ft));
                foreach (var nc in child.components.ToArray()) WireComponent(nc, here, depth + 1);
            }
        }
    }
}
