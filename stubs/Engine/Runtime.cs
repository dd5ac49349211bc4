// Stand-in for the Unity engine's player loop: messages found by reflection (Awake, OnEnable, Start,
// FixedUpdate, Update, OnGUI, OnDisable, OnDestroy), Invoke, coroutines, Destroy, Instantiate
// (a copy of the serialized fields), scene loading through builders, placeholders for unset scene
// references, and the fixed frame step. EngineHost is the face a host program drives it through.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>What a host does in the engine's place: scenes, prefabs, frames, input and settings.</summary>
    public static class EngineHost
    {
        /// <summary>Seconds per frame; every frame has the same step, so runs repeat.</summary>
        public const float FrameStep = 0.02f;
        /// <summary>Where Debug output goes.</summary>
        public static Action<string> Log = Console.WriteLine;
        /// <summary>Exceptions thrown by the game's messages, logged and kept as Unity would.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static void RegisterScene(string name, Action build) => Runtime.scenes[name] = build;
        /// <summary>A Resources path whose prefab carries the game's behaviour, built once when first loaded.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build) => Runtime.prefabBuilders[path] = build;
        /// <summary>The prefab for a Resources path (built from the table, or blank).</summary>
        public static GameObject Prefab(string path) => Runtime.LoadPrefab(path);
        /// <summary>Unloads the scene and loads the named one now.</summary>
        public static void LoadScene(string name) => Runtime.DoLoad(name);
        public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Runtime.Frame(); }
        public static void Run(float seconds) => Step(Math.Max(1, (int)Math.Round(seconds / FrameStep)));
        /// <summary>Destroys every object and forgets the loaded scenes and prefabs; the game starts over.</summary>
        public static void Reset() => Runtime.Reset();
        public static IEnumerable<GameObject> Objects => Runtime.SceneObjects();
        /// <summary>Input frames: each is what Input reports for one frame.</summary>
        public static void QueueInput(Touch[] touches, params KeyCode[] keysDown) => Input.queue.Enqueue(new Input.Frame { touches = touches, keys = keysDown });
        /// <summary>Fields a scene leaves empty (runtime state, as a current target): no placeholder fills them.</summary>
        public static void LeaveUnset(Type type, params string[] fields)
        {
            foreach (string f in fields) Placeholders.unset.Add((type, f));
        }
        /// <summary>The object whose scene reference a placeholder fills (null for any other object).</summary>
        public static GameObject OwnerOf(GameObject placeholder) => placeholder.placeholder ? placeholder.owner : null;
        /// <summary>Runs a method by name, public or not, as the engine does for messages and button wiring.</summary>
        public static bool Send(Component target, string method, params object[] args) => Runtime.Send(target, method, args);
    }

    internal static class Runtime
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Component> deferred = new List<Component>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Action> tickers = new List<Action>();
        static readonly ConditionalWeakTable<Component, State> states = new ConditionalWeakTable<Component, State>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int buildingPrefab;
        static int deferDepth;
        static string pendingScene;
        static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();
        internal static string activeScene = "";
        internal static int frame;
        internal static bool inFixedUpdate;
        static float fixedAccumulator;

        class State { public bool awoken, started; }
        class Invocation { public MonoBehaviour target; public string method; public float due, repeat; }

        static State StateOf(Component c) => states.GetOrCreateValue(c);

        internal static void Reset()
        {
            foreach (GameObject g in objects.ToList()) DestroyNow(g);
            objects.Clear(); behaviours.Clear(); deferred.Clear(); pendingDestroy.Clear(); invokes.Clear();
            coroutines.Clear(); tickers.Clear(); pendingLoads.Clear(); Placeholders.unset.Clear(); scenes.Clear(); prefabBuilders.Clear(); prefabs.Clear();
            pendingScene = null; activeScene = ""; deferDepth = 0; buildingPrefab = 0; fixedAccumulator = 0;
            Time.Reset(); Random.InitState(Settings.Seed ?? Environment.TickCount); Input.queue.Clear(); Input.current = new Input.Frame();
            Facebook.Unity.FB.Reset(); Social.Reset(); UnityEngine.Purchasing.StandardPurchasingModule.paid = false;
        }

        internal static void Register(GameObject g) => objects.Add(g);
        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed && !g.isPrefab).ToList();
        internal static IEnumerable<Component> SceneComponents() => SceneObjects().SelectMany(g => g.components).Where(c => !c.destroyed);

        internal static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly;

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethod);
                if (found != null) break;
            }
            return methods[key] = found;
        }

        internal static bool Send(Component target, string name, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name, args?.Length ?? 0);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(target, args == null || args.Length == 0 ? null : args);
                if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine, name);
            }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
            return true;
        }

        internal static void Report(Exception e)
        {
            EngineHost.Errors.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        // ---- lifecycle ----

        internal static void Added(Component c)
        {
            Serialization.CreateFields(c);
            if (c.gameObject.isPrefab) return;
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (deferDepth > 0) deferred.Add(c);
            else
            {
                Placeholders.Fill(c);
                Wake(c);
            }
        }

        static void Wake(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy || c.gameObject.isPrefab) return;
            State s = StateOf(c);
            if (s.awoken) return;
            s.awoken = true;
            if (c is not MonoBehaviour b) return;
            Send(b, "Awake");
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        /// <summary>
        /// After a scene or a copy is built, its references are all there (placeholders for those left
        /// unset, even on inactive objects), then its active components wake.
        /// </summary>
        static void Flush()
        {
            if (deferDepth == 0) foreach (Component c in deferred.ToList()) if (!c.destroyed) Placeholders.Fill(c);
            while (deferDepth == 0 && deferred.Count > 0)
            {
                Component c = deferred[0];
                deferred.RemoveAt(0);
                Wake(c);
            }
        }

        static IEnumerable<Component> Subtree(GameObject g)
            => g.components.ToList().Concat(g.transform.children.ToList().SelectMany(ch => Subtree(ch.gameObject)));

        internal static void Activated(GameObject g)
        {
            if (g.isPrefab) return;
            foreach (Component c in Subtree(g))
            {
                if (c.destroyed || !c.gameObject.activeInHierarchy) continue;
                State s = StateOf(c);
                if (!s.awoken) { if (deferDepth == 0) Wake(c); }
                else if (c is MonoBehaviour b && b.enabled) Send(b, "OnEnable");
            }
        }

        internal static void Deactivated(GameObject g)
        {
            if (g.isPrefab) return;
            foreach (Component c in Subtree(g))
            {
                if (c is not MonoBehaviour b || c.destroyed || !StateOf(c).awoken) continue;
                if (b.enabled) Send(b, "OnDisable");
                coroutines.RemoveAll(co => ReferenceEquals(co.owner, b));
            }
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (b is MonoBehaviour mb && StateOf(b).awoken) Send(mb, value ? "OnEnable" : "OnDisable");
        }

        static bool Live(MonoBehaviour b) => !b.destroyed && !b.doomed && b.isActiveAndEnabled;

        internal static void Frame()
        {
            frame++;
            Time.Advance();
            Input.NextFrame();
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (!Live(b)) continue;
                State s = StateOf(b);
                if (!s.awoken || s.started) continue;
                s.started = true;
                Send(b, "Start");
            }
            fixedAccumulator += Time.deltaTime;
            // Unity runs as many fixed steps as the measured frame time covers, so their count per
            // frame varies. Here deltaTime is FrameStep times timeScale and the fixed step is
            // FrameStep, so at timeScale 1 each frame runs exactly one FixedUpdate, at timeScale 2
            // it runs two, and at timeScale 0 it runs none.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                inFixedUpdate = true;
                Broadcast("FixedUpdate");
                Physics.Step();
                inFixedUpdate = false;
            }
            // Unity sends LateUpdate after Update and the coroutine pass. This stub never sends
            // LateUpdate, so such a method is not called.
            Broadcast("Update");
            RunInvokes();
            RunCoroutines();
            foreach (Action tick in tickers.ToList()) tick();
            GUI.labels.Clear();
            // Unity may call OnGUI several times a frame, once per GUI event. This stub calls it
            // once per frame.
            Broadcast("OnGUI");
            FlushDestroys();
            if (pendingScene != null) { string name = pendingScene; pendingScene = null; DoLoad(name); }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
                if (Live(b) && StateOf(b).started && FindMethod(b.GetType(), message, 0) != null) Send(b, message);
        }

        // ---- Invoke ----

        internal static void Invoke(MonoBehaviour target, string method, float time, float repeat)
            => invokes.Add(new Invocation { target = target, method = method, due = Time.time + time, repeat = repeat });
        internal static bool IsInvoking(MonoBehaviour target, string method) => invokes.Any(i => i.target == (object)target && i.method == method);
        internal static void CancelInvoke(MonoBehaviour target, string method) => invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.OrderBy(i => i.due).ToList())
            {
                if (!invokes.Contains(i) || i.due > Time.time + 1e-5f) continue;
                if (i.target.destroyed) { invokes.Remove(i); continue; }
                if (i.repeat > 0) i.due += i.repeat; else invokes.Remove(i);
                if (!Send(i.target, i.method))
                    Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var co = new Coroutine { owner = owner, name = name };
            co.stack.Push(routine);
            if (!owner.gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!"); co.done = true; return co; }
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine, string name)
        {
            foreach (Coroutine co in coroutines.Where(c => ReferenceEquals(c.owner, owner) && (routine == null || c == routine) && (name == null || c.name == name)).ToList())
            {
                co.done = true;
                coroutines.Remove(co);
            }
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waiting)
            {
                case null: return co.frame < frame;
                case WaitForSeconds w: return Time.time + 1e-5f >= co.resumeAt;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                // Unity treats a yielded value it does not recognise, such as a number, like null
                // and resumes the routine next frame. Here any such value counts as ready at once,
                // so a routine started during Update that yields one resumes in the same frame's
                // coroutine pass.
                default: return true;
            }
        }

        static void Advance(Coroutine co)
        {
            while (true)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Report(e); Finish(co); return; }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waiting = y;
                co.frame = frame;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed) { Finish(co); continue; }
                if (Ready(co)) Advance(co);
            }
        }

        // ---- Destroy ----

        internal static void Destroy(Object obj, float t)
        {
            if (t > 0) { tickers.Add(new Delay(obj, Time.time + t).Tick); return; }
            if (obj.doomed) return;
            obj.doomed = true;
            if (obj is GameObject g) foreach (Component c in Subtree(g)) { c.doomed = true; c.gameObject.doomed = true; }
            pendingDestroy.Add(obj);
        }

        class Delay
        {
            readonly Object obj; readonly float due;
            public Delay(Object obj, float due) { this.obj = obj; this.due = due; }
            public void Tick()
            {
                if (Time.time + 1e-5f < due) return;
                tickers.Remove(Tick);
                if (!Object.IsNull(obj)) Destroy(obj, 0);
            }
        }

        static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                if (o is GameObject g) DestroyNow(g);
                else if (o is Component c) DestroyComponent(c);
                else o.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed || c is Transform) return;
            if (c is MonoBehaviour b && StateOf(c).awoken)
            {
                if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnDisable");
                Send(b, "OnDestroy");
            }
            c.destroyed = true;
            c.gameObject.components.RemoveAll(x => ReferenceEquals(x, c));
            if (c is MonoBehaviour mb) { behaviours.RemoveAll(x => ReferenceEquals(x, mb)); invokes.RemoveAll(i => i.target == (object)mb); coroutines.RemoveAll(co => ReferenceEquals(co.owner, mb)); }
        }

        static void DestroyNow(GameObject g)
        {
            if (g.destroyed) return;
            foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
            foreach (Component c in g.components.ToList()) if (c is not Transform) DestroyComponent(c);
            g.transform.parentT?.children.RemoveAll(c => ReferenceEquals(c, g.transform));
            g.transform.destroyed = true;
            g.destroyed = true;
            objects.RemoveAll(x => ReferenceEquals(x, g));
            foreach (GameObject p in objects.Where(o => ReferenceEquals(o.owner, g)).ToList()) DestroyNow(p);
        }

        // ---- scenes ----

        internal static void LoadLater(string name, AsyncOperation op = null)
        {
            pendingScene = name;
            if (op != null) pendingLoads.Add(op);
        }

        internal static void DoLoad(string name)
        {
            FlushDestroys();
            foreach (GameObject g in objects.Where(o => o.transform.parent is null && !o.keep && !o.placeholder && !o.isPrefab).ToList())
                DestroyNow(g);
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            activeScene = name;
            deferDepth++;
            try { build(); }
            finally { deferDepth--; }
            Flush();
            foreach (AsyncOperation op in pendingLoads) op.isDone = true;
            pendingLoads.Clear();
        }

        // ---- prefabs and Instantiate ----

        internal static GameObject LoadPrefab(string path)
        {
            if (prefabs.TryGetValue(path, out GameObject p) && !p.destroyed) return p;
            buildingPrefab++;
            try
            {
                // A path with no builder gets a blank placeholder GameObject here, where Unity's
                // Resources.Load gives null for a path with no asset.
                if (prefabBuilders.TryGetValue(path, out Func<GameObject> build)) p = build();
                else p = new GameObject(path.Split('/').Last()) { placeholder = true };
            }
            finally { buildingPrefab--; }
            return prefabs[path] = p;
        }

        internal static Object Clone(Object original, Tuple<Vector3, Quaternion> at, Transform parent)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null) return Serialization.CopyAsset(original);
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            deferDepth++;
            GameObject copy;
            try
            {
                copy = CopyTree(source, map);
                copy.name = source.name + "(Clone)";
                if (parent is not null) copy.transform.SetParent(parent, false);
                if (at != null) { copy.transform.position = at.Item1; copy.transform.rotation = at.Item2; }
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && from is not Transform) Serialization.CopyFields(from, (Component)pair.Value, map);
                foreach (var pair in map.ToList())
                    if (pair.Value is Component to && to is not Transform) Added(to);
            }
            finally { deferDepth--; }
            Flush();
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var g = new GameObject(source.name)
            {
                tag = source.tag, layer = source.layer, activeSelfFlag = source.activeSelfFlag,
                placeholder = source.placeholder, owner = source.owner
            };
            map[source] = g;
            map[source.transform] = g.transform;
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            g.transform.localScale = source.transform.localScale;
            ((RectTransform)g.transform).sizeDelta = ((RectTransform)source.transform).sizeDelta;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = g;
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children.Where(ch => !ch.destroyed).ToList())
                CopyTree(child.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }

        internal static GameObject Placeholder(string name, Type type, GameObject owner)
        {
            buildingPrefab++;
            GameObject g;
            try { g = new GameObject(name) { placeholder = true, owner = owner }; }
            finally { buildingPrefab--; }
            g.isPrefab = owner != null && owner.isPrefab;
            if (type != typeof(GameObject) && type != typeof(Transform)) g.GetComponent(type);
            return g;
        }
    }

    /// <summary>Unity's deserialization and Instantiate copy, for the fields Unity serializes.</summary>
    internal static class Serialization
    {
        static bool Serialized(FieldInfo f)
            => !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)));

        internal static IEnumerable<FieldInfo> Fields(Type type, bool all)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (!all && Runtime.IsEngineType(t)) yield break;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (all ? !f.IsStatic : Serialized(f)) yield return f;
            }
        }

        static bool IsSerializableClass(Type t)
            => t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
               && !typeof(Delegate).IsAssignableFrom(t);

        /// <summary>Null [Serializable] class fields, lists and arrays are created, as Unity's deserialization does.</summary>
        internal static void CreateFields(object target, int depth = 0)
        {
            // This stub stops after seven nested levels, where Unity's serialization depth limit
            // is ten, so deeper null fields stay null here.
            if (depth > 7) return;
            foreach (FieldInfo f in Fields(target.GetType(), false))
            {
                if (f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                object value = null;
                if (t.IsArray && t.GetArrayRank() == 1) value = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
                else if (t == typeof(string)) value = "";
                else if (IsSerializableClass(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    value = Activator.CreateInstance(t, true);
                    CreateFields(value, depth + 1);
                }
                if (value != null) f.SetValue(target, value);
            }
        }

        internal static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            bool engine = Runtime.IsEngineType(from.GetType());
            foreach (FieldInfo f in Fields(from.GetType(), engine))
                if (f.DeclaringType != typeof(Component) && f.DeclaringType != typeof(Object))
                    f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static object Copy(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType || value is Delegate || value is Type) return value;
            if (map.TryGetValue(value, out object mapped)) return mapped;
            if (value is Object) return value;
            Type t = value.GetType();
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                map[value] = copy;
                for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                map[value] = copy;
                foreach (object item in list) copy.Add(Copy(item, map));
                return copy;
            }
            // Unity does not serialize dictionaries, so its Instantiate leaves a dictionary field
            // as the constructor set it. This stub copies the entries of a serialized dictionary
            // field into the clone.
            if (value is IDictionary dict && t.IsGenericType)
            {
                var copy = (IDictionary)Activator.CreateInstance(t);
                map[value] = copy;
                foreach (DictionaryEntry e in dict) copy[e.Key] = Copy(e.Value, map);
                return copy;
            }
            if (IsSerializableClass(t) || Runtime.IsEngineType(t))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(t);
                map[value] = copy;
                // Unity copies only the serialized fields of a nested [Serializable] object. Here
                // every instance field is copied, including private ones without SerializeField.
                foreach (FieldInfo f in Fields(t, true)) f.SetValue(copy, Copy(f.GetValue(value), map));
                return copy;
            }
            return value;
        }

        internal static Object CopyAsset(Object original)
        {
            var copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
            foreach (FieldInfo f in Fields(original.GetType(), true)) f.SetValue(copy, f.GetValue(original));
            copy.destroyed = copy.doomed = false;
            return copy;
        }
    }

    /// <summary>Blank stand-ins for the references a scene holds and the host leaves unset.</summary>
    internal static class Placeholders
    {
        internal static readonly HashSet<(Type, string)> unset = new HashSet<(Type, string)>();

        internal static void Fill(Component c)
        {
            Type type = c.GetType();
            if (Runtime.IsEngineType(type)) return;
            foreach (FieldInfo f in Serialization.Fields(type, false))
            {
                Type t = f.FieldType;
                if (!typeof(Object).IsAssignableFrom(t) || !Runtime.IsEngineType(t) || !ReferenceEquals(f.GetValue(c), null)) continue;
                if (unset.Contains((f.DeclaringType, f.Name))) continue;
                // Unity leaves an unassigned serialized reference empty. This stub fills it with a
                // blank placeholder object owned by the component's GameObject, unless the host
                // listed the field with LeaveUnset.
                f.SetValue(c, Make(f.Name, t, c.gameObject));
            }
        }

        internal static Object Make(string name, Type t, GameObject owner)
        {
            if (t == typeof(GameObject)) return Runtime.Placeholder(name, t, owner);
            if (t == typeof(Transform) || t == typeof(RectTransform)) return Runtime.Placeholder(name, t, owner).transform;
            if (typeof(Component).IsAssignableFrom(t)) return Runtime.Placeholder(name, t, owner).GetComponent(t);
            var asset = (Object)Activator.CreateInstance(t, true);
            asset.name = name;
            return asset;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal float resumeAt;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public static class Time
    {
        static float scale = 1;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// In Unity deltaTime is the measured time of the last frame and varies. Here it is always
        /// FrameStep times timeScale, or the fixed step inside FixedUpdate.
        /// </summary>
        public static float deltaTime => Runtime.inFixedUpdate ? fixedDeltaTime : EngineHost.FrameStep * scale;
        /// <summary>
        /// Unity lets a game set fixedDeltaTime. Here it has no setter and always equals FrameStep.
        /// </summary>
        public static float fixedDeltaTime => EngineHost.FrameStep;
        public static int frameCount => Runtime.frame;
        public static float timeScale { get => scale; set => scale = Math.Max(0, value); }
        internal static void Advance() { time += EngineHost.FrameStep * scale; unscaledTime += EngineHost.FrameStep; }
        internal static void Reset() { time = 0; unscaledTime = 0; scale = 1; }
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Log?.Invoke(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => EngineHost.Log?.Invoke("Warning: " + message);
        public static void LogError(object message) => EngineHost.Log?.Invoke("Error: " + message);
    }
}
