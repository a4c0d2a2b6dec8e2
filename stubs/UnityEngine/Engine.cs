// Host side of the engine stand-in (not Unity API): the frame loop, scene loading, object life,
// Instantiate, Invoke and coroutines. The example and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Builds the scene of the given name; the host sets it. False: no such scene.</summary>
        public static Func<string, bool> SceneBuilder;
        /// <summary>Exceptions thrown by scripts during a frame, as Unity logs them.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static readonly List<Action> FrameHooks = new List<Action>();
        internal static readonly List<Action> EndFrameHooks = new List<Action>();
        internal static readonly List<Action> ResetHooks = new List<Action>();
        internal static readonly List<Action> SceneHooks = new List<Action>(); // run as each scene loads

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<SceneManagement.AsyncOperation> loading = new List<SceneManagement.AsyncOperation>();
        internal static string pendingScene;
        internal static string activeScene = "";
        static int suspended;
        internal static bool inFixedStep;
        static float fixedTime;

        class Invocation { public MonoBehaviour owner; public string method; public float due, repeat; }

        // ---------- frames ----------

        /// <summary>Runs one frame of the given length in seconds.</summary>
        public static void Step(float seconds = 1f / 30f)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = seconds;
            Time.deltaTimeValue = seconds * Time.timeScale;
            Time.time += Time.deltaTimeValue;

            foreach (var op in loading.ToArray()) op.Advance();

            foreach (var b in Live()) if (!b.started && b.live) { b.started = true; CallMessage(b, "Start", null); }

            inFixedStep = true;
            try
            {
                // Fixed steps catch up without limit here, so one long Step runs many
                // FixedUpdates; Unity caps a frame's time at Time.maximumDeltaTime.
                while (Time.timeScale > 0 && fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
                {
                    fixedTime += Time.fixedDeltaTime;
                    foreach (var b in Live()) if (b.started && b.live) CallMessage(b, "FixedUpdate", null);
                }
            }
            finally { inFixedStep = false; }

            foreach (var b in Live()) if (b.started && b.live) CallMessage(b, "Update", null);
            RunInvokes();
            RunCoroutines();
            foreach (var hook in FrameHooks.ToArray()) hook();
            foreach (var b in Live()) if (b.started && b.live) CallMessage(b, "LateUpdate", null);
            // OnGUI is called once a frame here; Unity calls it several times a frame, once for
            // each GUI event such as layout and repaint.
            foreach (var b in Live()) if (b.started && b.live) CallMessage(b, "OnGUI", null);

            foreach (var d in pendingDestroy.ToArray())
                if (d.at <= Time.time) { pendingDestroy.Remove(d); DestroyNow(d.obj); }
            foreach (var hook in EndFrameHooks.ToArray()) hook();
            Input.EndFrame();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadNow(name);
            }
        }

        /// <summary>Runs frames of 1/30 s for the given seconds.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds * 30 - 1e-4);
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>Destroys everything and sets time, saved values and the stand-ins back to their start.</summary>
        public static void Reset()
        {
            foreach (var go in objects) go.destroyed = true;
            foreach (var c in components) c.destroyed = true;
            objects.Clear(); components.Clear(); pendingDestroy.Clear(); invokes.Clear(); routines.Clear();
            loading.Clear(); pendingScene = null; activeScene = ""; suspended = 0; fixedTime = 0;
            Errors.Clear();
            Time.Reset();
            PlayerPrefs.DeleteAll();
            Resources.Clear();
            Input.Clear();
            Application.Reset();
            Screen.Reset();
            GUI.Reset();
            Random.InitState(1);
            foreach (var hook in ResetHooks.ToArray()) hook();
        }

        static IEnumerable<Behaviour> Live() =>
            components.ToArray().OfType<Behaviour>().Where(b => !b.destroyed && !b.gameObject.IsAsset);

        // ---------- registry and life ----------

        internal static void Register(GameObject go) => objects.Add(go);
        internal static void Register(Component c) => components.Add(c);

        /// <summary>A GameObject that is an asset: no messages, not found; Instantiate makes live copies.</summary>
        public static GameObject NewPrefab(string name)
        {
            var go = new GameObject(name);
            go.assetRoot = true;
            return go;
        }

        /// <summary>The scene's root objects, active or not, kept ones included.</summary>
        public static GameObject[] Roots() => objects.Where(g => !g.destroyed && !g.IsAsset && g.transform.parent == null).ToArray();

        internal static IEnumerable<Object> Find(Type type)
        {
            if (type == typeof(GameObject))
                return objects.Where(g => !g.destroyed && !g.IsAsset && g.activeInHierarchy).ToArray();
            return components.Where(c => !c.destroyed && type.IsInstanceOfType(c) && !c.gameObject.IsAsset && c.gameObject.activeInHierarchy).ToArray();
        }

        /// <summary>Calls Awake/OnEnable or OnDisable on the object's behaviours (and its children's) as its active state says.</summary>
        internal static void Refresh(GameObject go, bool children = true)
        {
            if (suspended > 0 || go.destroyed || go.IsAsset) return;
            bool active = go.activeInHierarchy;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is Behaviour b) || b.destroyed) continue;
                if (active && go.activeInHierarchy)
                {
                    if (!b.awoken) { b.awoken = true; CallMessage(b, "Awake", null); }
                    if (b.enabled && !b.live && !b.destroyed && go.activeInHierarchy) { b.live = true; CallMessage(b, "OnEnable", null); }
                    else if (!b.enabled && b.live) { b.live = false; CallMessage(b, "OnDisable", null); }
                }
                else if (b.live)
                {
                    b.live = false;
                    CallMessage(b, "OnDisable", null);
                    if (b is MonoBehaviour m) StopCoroutines(m, null);
                }
            }
            if (children)
                foreach (var child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            pendingDestroy.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            // A Transform passed on its own is ignored silently below; Unity also refuses to
            // destroy one, but it logs an error.
            if (obj is GameObject go)
            {
                Deactivate(go);
                DestroyTree(go);
                go.transform.Detach();
            }
            else if (obj is Transform) return;
            else if (obj is Component c)
            {
                if (c is Behaviour b) Finish(b);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is Behaviour b && b.live) { b.live = false; CallMessage(b, "OnDisable", null); }
            foreach (var child in go.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        static void Finish(Behaviour b)
        {
            if (b.live) { b.live = false; CallMessage(b, "OnDisable", null); }
            if (b.awoken) CallMessage(b, "OnDestroy", null);
            if (b is MonoBehaviour m) { StopCoroutines(m, null); CancelInvoke(m, null); }
        }

        static void DestroyTree(GameObject go)
        {
            if (go.destroyed) return;
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (var c in go.components.ToArray())
            {
                if (c is Behaviour b) Finish(b);
                c.destroyed = true;
                components.Remove(c);
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        // ---------- messages ----------

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                if (found != null) break;
            }
            return methods[(type, name)] = found;
        }

        /// <summary>Calls the method of that name on the behaviour, as Unity sends a message; exceptions are logged.</summary>
        internal static bool CallMessage(Behaviour b, string name, object arg)
        {
            var m = FindMethod(b.GetType(), name);
            if (m == null) return false;
            try
            {
                // Any message that returns an IEnumerator is run as a coroutine here, whereas
                // Unity does so only for some messages, such as Start.
                var args = m.GetParameters().Length == 0 ? null : new[] { arg };
                var result = m.Invoke(b, args);
                if (result is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Debug.LogError($"{e.InnerException.GetType().Name} in {b.GetType().Name}.{name}: {e.InnerException.Message}");
            }
            return true;
        }

        // ---------- Invoke ----------

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) =>
            invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + time, repeat = repeat });

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));

        internal static bool IsInvoking(MonoBehaviour owner, string method) =>
            invokes.Any(i => i.owner == (object)owner && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || inv.due > Time.time + 1e-5f) continue;
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (inv.repeat > 0) inv.due += inv.repeat; else invokes.Remove(inv);
                CallMessage(inv.owner, inv.method, null);
            }
        }

        // ---------- coroutines ----------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            routines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Coroutine only)
        {
            foreach (var co in routines.Where(c => c.owner == (object)owner && (only == null || c == only)).ToArray())
            {
                co.done = true;
                routines.Remove(co);
            }
        }

        static void RunCoroutines()
        {
            foreach (var co in routines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; routines.Remove(co); continue; }
                if (co.resumeFrame > Time.frameCount || co.resumeAt > Time.time + 1e-5f) continue;
                if (co.waitingOn is Coroutine inner && !inner.done) continue;
                if (co.waitingOn is SceneManagement.AsyncOperation op && !op.isDone) continue;
                Advance(co);
            }
        }

        static void Advance(Coroutine co)
        {
            co.waitingOn = null;
            while (co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Errors.Add(e);
                    Debug.LogError($"{e.GetType().Name} in coroutine of {co.owner.GetType().Name}: {e.Message}");
                    more = false;
                    co.stack.Clear();
                    break;
                }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                // Any other yielded object that is not WaitForSeconds, a Coroutine or an
                // AsyncOperation just waits one frame here, whereas Unity gives some yield
                // instructions their own timing.
                co.resumeFrame = Time.frameCount + 1;
                co.resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : 0;
                co.waitingOn = y;
                return;
            }
            co.done = true;
            routines.Remove(co);
        }

        // ---------- scenes ----------

        internal static void LoadNow(string name)
        {
            foreach (var go in objects.Where(g => !g.destroyed && !g.IsAsset && g.transform.parent == null && !g.persistent).ToArray())
                DestroyNow(go);
            activeScene = name;
            foreach (var hook in SceneHooks.ToArray()) hook();
            suspended++;
            bool built;
            try { built = SceneBuilder != null && SceneBuilder(name); }
            finally { suspended--; }
            if (!built) Debug.LogError($"Scene '{name}' couldn't be loaded: the host has no scene of that name");
            foreach (var go in objects.Where(g => !g.destroyed && g.transform.parent == null).ToArray()) Refresh(go);
        }

        // ---------- Instantiate ----------

        internal static Object Clone(Object original, Transform parent)
        {
            if (original is GameObject go) return CloneTree(go, parent, go.name + "(Clone)");
            if (original is Component c)
            {
                var map = new Dictionary<object, object>();
                CloneTree(c.gameObject, parent, c.gameObject.name + "(Clone)", map);
                return (Object)map[c];
            }
            var copy = original.CloneShallow();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CloneTree(GameObject src, Transform parent, string name, Dictionary<object, object> map = null)
        {
            map = map ?? new Dictionary<object, object>();
            suspended++;
            GameObject root;
            try
            {
                root = CopyObjects(src, map);
                root.name = name;
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, from.GetType(), map);
                if (parent != null) root.transform.SetParent(parent, false);
            }
            finally { suspended--; }
            Refresh(root);
            return root;
        }

        static GameObject CopyObjects(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.activeSelfValue = src.activeSelfValue;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = go.AddComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
                map[c] = copy;
            }
            foreach (var child in src.transform.children)
                CopyObjects(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        /// <summary>
        /// All instance fields are copied here, including private ones without SerializeField,
        /// whereas Unity's Instantiate copies only serialized fields.
        /// </summary>
        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (var t = type; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, Remap(f.GetValue(from), f.FieldType, map));
        }

        static object Remap(object value, Type fieldType, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Delegate _: return null;
                case string _: return value;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Remap(a.GetValue(i), a.GetType().GetElementType(), map), i);
                    return arr;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(Remap(item, typeof(object), map));
                    return newList;
            }
            var type = value.GetType();
            if (type.IsClass && type.IsSerializable && !(value is Delegate))
            {
                // Two fields that hold the same serializable object share one copy here; Unity's
                // serializer, without SerializeReference, gives each field its own copy.
                if (map.TryGetValue(value, out var done)) return done;
                var copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                CopyFields(value, copy, type, map);
                return copy;
            }
            return value;
        }
    }
}
