// Stand-in for the Unity player loop (not Unity itself). Engine keeps the live objects, runs the
// frame loop (FixedUpdate, 2D and 3D physics, Update, coroutines and Invokes, LateUpdate, destroys,
// scene load), copies hierarchies for Instantiate and builds registered scenes. The host (play/, tests)
// registers scenes, steps frames and keeps prefabs under Engine.PrefabRoot.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> Live = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float due, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static int building;
        static string pendingScene;
        static GameObject prefabRoot;

        /// <summary>Set by Application.Quit; the host ends when it sees it.</summary>
        public static bool QuitRequested;
        /// <summary>How many scenes have loaded, so the host can tell that a load happened.</summary>
        public static int Loads;
        public static float Now { get { return (float)clock; } }
        // The clock is summed in double, as Unity keeps it, so late in a level a wait still ends on its frame.
        static double clock;

        /// <summary>Inactive holder for prefabs: not found, not updated, cloned as active objects.</summary>
        public static Transform PrefabRoot
        {
            get
            {
                if (!prefabRoot) { prefabRoot = new GameObject("Prefabs"); prefabRoot.active = false; }
                return prefabRoot.transform;
            }
        }

        public static void RegisterScene(string name, Action build) { scenes.Add((name, build)); }
        internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.name == name); }
        internal static string SceneName(int index) { return scenes[index].name; }
        internal static void RequestLoad(string name)
        {
            if (SceneIndex(name) < 0) throw new ArgumentException("Scene '" + name + "' is not registered");
            pendingScene = name;
        }

        /// <summary>Destroys everything, forgets the scenes and restarts the clock (between tests).</summary>
        public static void Reset()
        {
            foreach (var g in Live.ToArray()) g.keep = false;
            Unload();
            scenes.Clear();
            pendingScene = null;
            QuitRequested = false;
            clock = 0;
            Time.timeScale = 1f;
            Input.Release();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.fixedDeltaTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        /// <summary>
        /// Every Step is one frame of fixed length. When timeScale is above zero it runs exactly
        /// one FixedUpdate pass and one physics step per Update, and the clock moves by
        /// fixedDeltaTime times timeScale. Unity's frames vary in length and may run zero or
        /// several FixedUpdates each.
        /// </summary>
        public static void Step()
        {
            RunStarts();
            if (Time.timeScale > 0f)
            {
                foreach (var b in Active()) Call(b, "FixedUpdate", null, false);
                Physics2D.Step(Time.fixedDeltaTime);
                Physics.Step(Time.fixedDeltaTime);
            }
            RunStarts();
            foreach (var b in Active()) Call(b, "Update", null, false);
            RunCoroutines();
            RunInvokes();
            Animator.RunEvents();
            foreach (var b in Active()) Call(b, "LateUpdate", null, false);
            Input.EndFrame();
            // With timeScale at 0 the frame still runs Update, coroutines and LateUpdate, but the
            // clock stands still. So WaitForSeconds waits and Invokes due later never come due
            // until the scale is raised again.
            clock += Time.fixedDeltaTime * Time.timeScale;
            foreach (var d in destroys.Where(d => d.due <= Now + 1e-4f).ToList()) { destroys.Remove(d); DestroyNow(d.obj); }
            if (pendingScene != null) LoadNow();
        }

        static IEnumerable<MonoBehaviour> Active()
        {
            return behaviours.ToArray().Where(b => !b.destroyed && b.enabled && b.started && b.go.activeInHierarchy);
        }

        static void RunStarts()
        {
            while (toStart.Count > 0)
            {
                var batch = toStart.Where(b => b.destroyed || (b.enabled && b.go.activeInHierarchy)).ToList();
                if (batch.Count == 0) return;
                foreach (var b in batch) toStart.Remove(b);
                foreach (var b in batch) if (!b.destroyed) { b.started = true; Call(b, "Start", null, false); }
            }
        }

        static void LoadNow()
        {
            string name = pendingScene;
            pendingScene = null;
            Unload();
            Loads++;
            Application.loadedLevelName = name;
            Application.loadedLevel = SceneIndex(name);
            building++;
            try { scenes[Application.loadedLevel].build(); }
            finally { building--; }
            AwakeAll(Live.ToList());
        }

        static void AwakeAll(IEnumerable<GameObject> objects)
        {
            Wake(objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => !b.awoken).ToList());
        }

        static void Unload()
        {
            foreach (var g in Live.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(g);
            destroys.RemoveAll(d => d.obj.destroyed);
            // A load always drops the holder reference, so the next PrefabRoot access makes a new
            // empty holder. Unless the old holder was kept, the destroy pass above removes it with
            // every prefab under it. Unity's prefab assets survive scene loads.
            prefabRoot = null;
        }

        internal static void Register(GameObject g) { Live.Add(g); }

        /// <summary>The components of type T on active objects, as a list taken now.</summary>
        internal static List<T> Components<T>() { return Live.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList(); }

        internal static void KeepOnLoad(Object obj)
        {
            var g = obj as GameObject ?? ((Component)obj).gameObject;
            g.transform.root.gameObject.keep = true;
        }

        internal static void ComponentAdded(Component c)
        {
            if (building == 0 && c is MonoBehaviour mb && c.go.activeInHierarchy) Wake(new List<MonoBehaviour> { mb });
        }

        static void Wake(List<MonoBehaviour> list)
        {
            foreach (var b in list) { b.awoken = true; behaviours.Add(b); }
            foreach (var b in list) if (!b.destroyed) Call(b, "Awake", null, false);
            foreach (var b in list) if (!b.destroyed && b.enabled && b.go.activeInHierarchy) Call(b, "OnEnable", null, false);
            foreach (var b in list) if (!b.started) toStart.Add(b);
        }


        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            var objs = g.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList();
            if (nowActive)
            {
                if (building > 0) return;
                var fresh = objs.Where(o => o.activeInHierarchy).ToList();
                var woken = fresh.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToList();
                AwakeAll(fresh);
                foreach (var b in woken) if (b.enabled) Call(b, "OnEnable", null, false);
            }
            else
            {
                foreach (var b in objs.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.awoken))
                {
                    StopCoroutines(b, null);
                    if (b.enabled) Call(b, "OnDisable", null, false);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay) { destroys.Add((obj, Now + delay)); }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                foreach (var child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in g.components.ToArray()) DestroyComponent(c);
                g.destroyed = true;
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                Live.Remove(g);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c) { DestroyComponent(c); c.go.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b && b.awoken)
            {
                if (b.enabled && b.go.activeInHierarchy) Call(b, "OnDisable", null, false);
                Call(b, "OnDestroy", null, false);
                behaviours.Remove(b);
                StopCoroutines(b, null);
                CancelInvokes(b, null);
            }
            toStart.Remove(c as MonoBehaviour);
            c.destroyed = true;
        }

        // Messages by name: any access level, the most derived declaration, with or without one argument.
        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        internal static object Call(MonoBehaviour b, string name, object arg, bool withArg)
        {
            var m = Find(b.GetType(), name);
            if (m == null) return null;
            var ps = m.GetParameters();
            if (ps.Length == 1 && !withArg) return null;
            try
            {
                return m.Invoke(b, ps.Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        internal static void AddInvoke(MonoBehaviour b, string method, float time, float repeat) { invokes.Add((b, method, Now + time, repeat)); }
        internal static void CancelInvokes(MonoBehaviour b, string method) { invokes.RemoveAll(i => i.owner == (object)b && (method == null || i.method == method)); }
        internal static bool IsInvoking(MonoBehaviour b, string method) { return invokes.Any(i => i.owner == (object)b && i.method == method); }

        static void RunInvokes()
        {
            foreach (var inv in invokes.OrderBy(i => i.due).ToList())
            {
                if (inv.due > Now + 1e-4f || !invokes.Remove(inv)) continue;
                if (inv.owner.destroyed) continue;
                if (inv.repeat >= 0) invokes.Add((inv.owner, inv.method, inv.due + Math.Max(inv.repeat, Time.fixedDeltaTime), inv.repeat));
                Call(inv.owner, inv.method, null, false);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string method)
        {
            var co = new Coroutine { owner = b, routine = routine, method = method };
            if (routine == null) { co.done = true; return co; }
            Advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour b, string method)
        {
            foreach (var co in coroutines.Where(c => c.owner == (object)b && (method == null || c.method == method))) co.done = true;
        }

        static void Advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e) { Debug.LogError(e); co.done = true; return; }
            object y = co.routine.Current;
            co.resumeAt = y is WaitForSeconds w ? Now + w.seconds : Now;
            co.waitingFor = y as Coroutine;
            if (y is IEnumerator nested) co.waitingFor = StartCoroutine(co.owner, nested, null);
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed) continue;
                if (co.waitingFor != null && !co.waitingFor.done) continue;
                if (co.resumeAt > Now + 1e-4f) continue;
                Advance(co);
            }
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
        }

        // Instantiate: copies the hierarchy, the serialized fields of every component (references into
        // the copied hierarchy point at the copy), then wakes the copy at once.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            var root = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            building++;
            GameObject copy;
            try
            {
                copy = CopyTree(root, map);
                copy.name = root.name + "(Clone)";
                foreach (var pair in map.ToList()) if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
                if (parent != null) copy.transform.SetParent(parent, false);
                else { copy.transform.position = root.transform.position; copy.transform.rotation = root.transform.rotation; copy.transform.localScale = root.transform.lossyScale; }
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            }
            finally { building--; }
            AwakeAll(copy.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject));
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            g.active = src.active;
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (var c in src.components.Skip(1)) map[c] = g.AddComponent(c.GetType());
            foreach (var child in src.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }

        static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (var t = type; t != typeof(Component) && t != typeof(object) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)))
                        yield return f;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in Serialized(from.GetType()))
            {
                object v = CopyValue(f.GetValue(from), map);
                if (v != Skip) f.SetValue(to, v);
            }
        }

        static readonly object Skip = new object();

        static object Element(object v, Dictionary<object, object> map)
        {
            v = CopyValue(v, map);
            return v == Skip ? null : v;
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Element(a.GetValue(i), map), i);
                return copy;
            }
            var type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v) list.Add(Element(item, map));
                return list;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false))
            {
                var copy = Activator.CreateInstance(type);
                CopyFields(v, copy, map);
                return copy;
            }
            return Skip;
        }
    }
}
