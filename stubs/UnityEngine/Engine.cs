// The engine loop behind the stand-ins: scene objects, lifecycle order, coroutines, Invoke, SendMessage,
// Instantiate, Destroy and scene loading. The host (host/) drives it one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine.Hosting
{
    public static class Engine
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour b, string name, float due, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static string pendingScene;
        static int deferDepth;

        /// <summary>Exceptions thrown by scripts: logged and kept, and the frame goes on, as in the engine.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool QuitRequested { get; set; }
        public static string ActiveScene { get; private set; } = "";
        public static int ActiveSceneIndex => sceneOrder.IndexOf(ActiveScene);
        public static IReadOnlyList<string> Scenes => sceneOrder;
        public static string DataRoot { get; private set; } = Environment.GetEnvironmentVariable("GAME_DATA") is string d && d != "" ? d : "./data";
        public static string ResourcesRoot { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        public const float FrameTime = 0.02f;

        // ---- scenes ----
        public static void RegisterScene(string name, Action build) { if (!scenes.ContainsKey(name)) sceneOrder.Add(name); scenes[name] = build; }
        public static bool HasScene(string name) => scenes.ContainsKey(name);
        internal static void RequestScene(string name)
        {
            if (!scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
            pendingScene = name;
        }
        /// <summary>Unloads the scene (all but DontDestroyOnLoad objects) and builds the one asked for.</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out var build)) throw new ArgumentException("no scene named " + name);
            pendingScene = null;
            foreach (var go in roots.ToArray()) if (!kept.Contains(go)) DestroyNow(go);
            destroyQueue.Clear();
            ActiveScene = name;
            Build(build);
        }
        /// <summary>Runs a builder with Awake and OnEnable held back until its objects are all set, as a loaded scene's are.</summary>
        public static void Build(Action build)
        {
            deferDepth++;
            try { build(); }
            finally { deferDepth--; }
            if (deferDepth == 0) foreach (var go in roots.ToArray()) Refresh(go);
        }

        /// <summary>Makes a prefab: an object outside the scene that Instantiate copies.</summary>
        public static GameObject MakeAsset(GameObject go)
        {
            go.isAsset = true;
            RemoveRoot(go);
            return go;
        }

        /// <summary>Clears everything, for a new run (tests), with saved data under the given folder.</summary>
        public static void Reset(string dataRoot)
        {
            roots.Clear(); kept.Clear(); behaviours.Clear(); startQueue.Clear(); coroutines.Clear(); invokes.Clear();
            destroyQueue.Clear(); Exceptions.Clear(); pendingScene = null; deferDepth = 0; QuitRequested = false; ActiveScene = "";
            if (dataRoot != null) DataRoot = dataRoot;
            Time.Reset(); Input.Reset(); Physics.Reset(); PlayerPrefs.Reload(); Resources.ClearCache();
        }

        // ---- the frame ----
        public static void Step()
        {
            Time.Advance(FrameTime);
            RunStarts();
            Physics.MouseDown();
            Call("FixedUpdate");
            Physics.Simulate();
            Resume(y => y is WaitForFixedUpdate);
            Call("Update");
            RunInvokes();
            Resume(y => !(y is WaitForFixedUpdate) && !(y is WaitForEndOfFrame));
            Call("LateUpdate");
            Resume(y => y is WaitForEndOfFrame);
            foreach (var d in destroyQueue.ToArray())
                if (d.at <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.obj); }
            if (pendingScene != null) LoadScene(pendingScene);
            Input.EndFrame();
        }

        public static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                var batch = startQueue.ToArray();
                startQueue.Clear();
                foreach (var b in batch)
                {
                    b.startQueued = false;
                    if (b.destroyed || !b.running || b.started) continue;
                    b.started = true;
                    CallMessage(b, "Start");
                }
            }
        }

        /// <summary>The app sent to the background (true) or brought back (false): OnApplicationPause to every running behaviour.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (var b in behaviours.ToArray())
                if (b.running && !b.destroyed) CallMessage(b, "OnApplicationPause", paused, true);
        }

        static void Call(string message)
        {
            foreach (var b in behaviours.ToArray())
                if (b.running && b.started && !b.destroyed) CallMessage(b, message);
        }

        // ---- lifecycle ----
        internal static void AddRoot(GameObject go) { if (!go.isAsset && !roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { roots.Remove(go); kept.Remove(go); }
        internal static void KeepOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) kept.Add(go.transform.root.gameObject);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour b) { behaviours.Add(b); Refresh(b); }
        }

        internal static void Refresh(GameObject go)
        {
            foreach (var c in go.components.ToArray()) if (c is MonoBehaviour b) Refresh(b);
            foreach (Transform child in go.transform) Refresh(child.gameObject);
        }

        internal static void Refresh(Behaviour behaviour)
        {
            if (deferDepth > 0 || !(behaviour is MonoBehaviour b) || b.destroyed || b.go == null) return;
            if (b.go.activeInHierarchy && !b.awoken)
            {
                b.awoken = true;
                CallMessage(b, "Awake");
                if (b.destroyed) return;
            }
            bool active = b.go.activeInHierarchy;
            bool should = active && b.enabled && b.awoken;
            if (should && !b.running)
            {
                b.running = true;
                CallMessage(b, "OnEnable");
                if (!b.started && !b.startQueued) { b.startQueued = true; startQueue.Add(b); }
            }
            else if (!should && b.running)
            {
                b.running = false;
                CallMessage(b, "OnDisable");
            }
            if (!active) StopCoroutines(b, c => true);
        }

        // ---- messages ----
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (methods.TryGetValue((type, name, argCount), out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition) { found = m; break; }
            return methods[(type, name, argCount)] = found;
        }

        /// <summary>Calls a method by name on a behaviour, as the engine calls its messages; true when the behaviour has it.</summary>
        public static bool CallMessage(MonoBehaviour b, string name, object arg = null, bool withArg = false)
        {
            var m = withArg ? FindMethod(b.GetType(), name, 1) ?? FindMethod(b.GetType(), name, 0) : FindMethod(b.GetType(), name, 0);
            if (m == null) return false;
            try
            {
                var args = m.GetParameters().Length == 1 ? new[] { arg } : null;
                var result = m.Invoke(b, args);
                if (result is IEnumerator routine) StartCoroutine(b, routine, name);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            catch (ArgumentException e) { Report(e); }
            return true;
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static bool SendMessage(GameObject go, string name, object value)
        {
            if (go == null || !go.activeInHierarchy) return false;
            bool any = false;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed) any |= CallMessage(b, name, value, true);
            return any;
        }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (owner.go == null || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, root = routine, methodName = name };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Report(e); Finish(c); return; }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitingOn = y;
                c.resumeAt = y is WaitForSeconds w ? Time.time + w.m_Seconds : 0f;
                c.steppedFrame = Time.frameCount;
                return;
            }
        }

        static void Finish(Coroutine c) { c.done = true; coroutines.Remove(c); }

        static void Resume(Func<object, bool> phase)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || !phase(c.waitingOn)) continue;
                var y = c.waitingOn;
                if (y is WaitForSeconds) { if (Time.time + 1e-5f < c.resumeAt) continue; }
                else if (y is Coroutine other) { if (!other.done) continue; }
                else if (!(y is WaitForEndOfFrame) && !(y is WaitForFixedUpdate) && c.steppedFrame == Time.frameCount) continue;
                Advance(c);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.ToArray()) if (c.owner == (object)owner && which(c)) Finish(c);
        }

        internal static void Invoke(MonoBehaviour b, string name, float time, float repeat) => invokes.Add((b, name, Time.time + time, repeat));
        internal static void CancelInvoke(MonoBehaviour b, string name) => invokes.RemoveAll(i => i.b == (object)b && (name == null || i.name == name));
        internal static bool IsInvoking(MonoBehaviour b, string name) => invokes.Exists(i => i.b == (object)b && (name == null || i.name == name));

        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (!invokes.Contains(i)) continue;
                if (i.b.destroyed) { invokes.Remove(i); continue; }
                if (i.due > Time.time + 1e-5f) continue;
                invokes.Remove(i);
                if (i.repeat > 0) invokes.Add((i.b, i.name, i.due + i.repeat, i.repeat));
                if (!CallMessage(i.b, i.name)) Debug.LogError("Trying to Invoke method: " + i.b.GetType().Name + "." + i.name + " couldn't be called.");
            }
        }

        // ---- Destroy ----
        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            destroyQueue.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                var all = go.GetComponentsInChildren<Component>(true);
                var objects = go.GetComponentsInChildren<Transform>(true);
                foreach (var c in all) if (c is MonoBehaviour b && b.running) { b.running = false; CallMessage(b, "OnDisable"); }
                foreach (var c in all) if (c is MonoBehaviour b && b.awoken) CallMessage(b, "OnDestroy");
                foreach (var c in all) Forget(c);
                if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
                RemoveRoot(go);
                foreach (var t in objects) t.go.destroyed = true;
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour b)
                {
                    if (b.running) { b.running = false; CallMessage(b, "OnDisable"); }
                    if (b.awoken) CallMessage(b, "OnDestroy");
                }
                Forget(c);
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour b)
            {
                behaviours.Remove(b);
                StopCoroutines(b, x => true);
                CancelInvoke(b, null);
            }
        }

        // ---- Instantiate ----
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return original.CloneAsset();
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            deferDepth++;
            GameObject copy;
            try
            {
                copy = CloneTree(source, null, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map) if (pair.Value is Component cc && !(cc is Transform)) Remap(pair.Key, cc, map);
                if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            }
            finally { deferDepth--; }
            foreach (var c in copy.GetComponentsInChildren<MonoBehaviour>(true)) behaviours.Add(c);
            if (deferDepth == 0) Refresh(copy);
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            dst.activeSelfValue = src.activeSelfValue;
            map[src] = dst;
            map[src.transform] = dst.transform;
            if (parent != null) { RemoveRoot(dst); dst.transform.parentValue = parent; parent.children.Add(dst.transform); }
            if (src.transform.GetType() != typeof(Transform))
            {
                var rt = dst.AddComponent(src.transform.GetType());
                for (var t = rt.GetType(); t != typeof(Transform); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(rt, f.GetValue(src.transform));
                map[src.transform] = rt;
            }
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = c is MonoBehaviour ? (Component)Activator.CreateInstance(c.GetType(), true) : (Component)c.CloneAsset();
                cc.go = dst;
                dst.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in src.transform.children) CloneTree(child.go, dst.transform, map);
            return dst;
        }

        static void Remap(object original, Component copy, Dictionary<object, object> map)
        {
            bool script = copy is MonoBehaviour;
            if (copy is Behaviour b) b.enabledValue = ((Behaviour)original).enabledValue;
            for (var t = copy.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (script && !Serialized(f)) continue;
                    f.SetValue(copy, Copy(f.GetValue(original), map, script, 0));
                }
        }

        /// <summary>As the engine's serializer does for a new component: serialized arrays, lists, strings and
        /// serializable classes left null get an empty value.</summary>
        internal static void InitSerialized(object target, int depth)
        {
            for (var t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f) || f.GetValue(target) != null) continue;
                    var ft = f.FieldType;
                    object value = null;
                    if (ft == typeof(string)) value = "";
                    else if (ft.IsArray && ft.GetArrayRank() == 1) value = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
                    else if (depth < 7 && ft.IsClass && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
                        && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        value = Activator.CreateInstance(ft);
                        InitSerialized(value, depth + 1);
                    }
                    if (value != null) f.SetValue(target, value);
                }
        }

        internal static bool Serialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        static object Copy(object value, Dictionary<object, object> map, bool deep, int depth)
        {
            if (value == null || depth > 10) return value;
            if (value is Object o) return map.TryGetValue(o, out var n) ? n : o;
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string) return value;
            if (value is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map, deep, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(Copy(item, map, deep, depth + 1));
                return list;
            }
            if (deep && !type.IsValueType && type.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate))
            {
                var clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsStatic) f.SetValue(clone, Copy(f.GetValue(value), map, deep, depth + 1));
                return clone;
            }
            return value;
        }

        // ---- finding ----
        public static IEnumerable<GameObject> AllObjects(bool includeInactive)
        {
            foreach (var root in roots.ToArray())
                foreach (var t in root.GetComponentsInChildren<Transform>(includeInactive)) yield return t.gameObject;
        }
        internal static IEnumerable<GameObject> ActiveObjects() => AllObjects(false);

        /// <summary>GameObject.Find: an active object by name, or by a path of names ("/Root/Child" from a root).</summary>
        public static GameObject Find(string name, bool includeInactive = false)
        {
            if (name == null) return null;
            bool anchored = name.StartsWith("/");
            var parts = name.Trim('/').Split('/');
            foreach (var go in AllObjects(includeInactive))
            {
                var t = go.transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.go.name == parts[i]) { t = t.parentValue; i--; }
                if (i < 0 && (!anchored || t == null)) return go;
            }
            return null;
        }

        /// <summary>The hierarchy path of an object, as the host prints it.</summary>
        public static string PathOf(GameObject go)
        {
            var path = go.name;
            for (var t = go.transform.parentValue; t != null; t = t.parentValue) path = t.go.name + "/" + path;
            return path;
        }
    }
}
