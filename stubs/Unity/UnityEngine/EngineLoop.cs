// Stand-in for the Unity engine's player loop: the part of Unity that the host program (player/)
// drives. Host-facing API, all static on EngineLoop:
//
//   EngineLoop.AddScene("Login", scene => {                  // the scene table: a name and a builder
//       scene.Add<LoginSystem>(s => s.version = "1.0");      // one GameObject per script; the action
//       scene.Add<SoundUtility>();                           // sets inspector values, before references
//   });                                                      // are filled and Awake runs
//   EngineLoop.Start("Splash");        // builds the first scene now
//   EngineLoop.RunFrame();             // one frame at Application.targetFrameRate; false once quit
//   EngineLoop.Run(2.5f);              // frames for 2.5 real seconds (or until Application.Quit)
//   EngineLoop.PressKey(KeyCode.Escape);   // Input.GetKeyDown is true during the next frame
//   EngineLoop.FindScript("LoginSystem")   // the scene's object of that script (active first; the N-th)
//   EngineLoop.ShownComponents()       // active Text, InputField and Toggle, in tree order (`show`)
//   EngineLoop.PathOf(transform)       // "Root/Child/Leaf"
//   EngineLoop.RunOnFrameLoop(action)  // thread-safe: runs the action at the start of the next frame
//
// Each frame: posted actions, FixedUpdate (every Time.fixedDeltaTime), Start (before a script's
// first Update), Update, Invokes, coroutines, LateUpdate, WaitForEndOfFrame coroutines, Destroy,
// then a scene load asked for during the frame. Messages are found by reflection, private ones too.
//
// References a scene's scripts leave null are filled as Unity fills them from the scene file:
// each serialized field (public or [SerializeField], not static, const, readonly or [NonSerialized])
// of a UnityEngine.Object type gets a script of the scene, the scene's one object of another
// script type (made once, a child of the first owner that needs it), or for an engine component
// or a GameObject a new object of its own, a child of the owner (a GameObject made for a field
// stands in for a prefab). Arrays and lists keep their length; their null items are filled.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using UnityEngine.UI;

namespace UnityEngine
{
    public sealed class SceneBuilder
    {
        internal readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();

        /// <summary>Puts the script in the scene on a GameObject of its own, named after it.</summary>
        public T Add<T>(Action<T> inspector = null) where T : MonoBehaviour
        {
            GameObject go = new GameObject(typeof(T).Name);
            T script = (T)EngineLoop.AddComponent(go, typeof(T), false);
            inspector?.Invoke(script);
            scripts.Add(script);
            return script;
        }
    }

    public static class EngineLoop
    {
        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string methodName;
            public float due;
            public float repeatRate;
        }

        static readonly Dictionary<string, Action<SceneBuilder>> scenes = new Dictionary<string, Action<SceneBuilder>>();
        static readonly List<string> sceneOrder = new List<string>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static readonly ConcurrentQueue<KeyCode> pressedKeys = new ConcurrentQueue<KeyCode>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static string pendingScene;
        static int suppressAwake;
        static int frameCount;
        static double lastFrameStart;
        static float fixedTime;

        internal static string loadedScene = "";
        internal static bool quitRequested;

        public static void AddScene(string name, Action<SceneBuilder> build)
        {
            if (!scenes.ContainsKey(name))
            {
                sceneOrder.Add(name);
            }
            scenes[name] = build;
        }

        public static void Start(string firstScene)
        {
            lastFrameStart = clock.Elapsed.TotalSeconds;
            LoadNow(firstScene);
        }

        public static void PressKey(KeyCode key)
        {
            pressedKeys.Enqueue(key);
        }

        public static void RunOnFrameLoop(Action action)
        {
            posted.Enqueue(action);
        }

        /// <summary>Runs frames for the given real seconds, or until Application.Quit.</summary>
        public static void Run(float seconds)
        {
            double end = clock.Elapsed.TotalSeconds + seconds;
            while (clock.Elapsed.TotalSeconds < end && RunFrame())
            {
            }
        }

        /// <summary>Runs one frame, first waiting out the frame time; false once Application.Quit ran.</summary>
        public static bool RunFrame()
        {
            if (quitRequested)
            {
                return false;
            }
            double wait = lastFrameStart + 1.0 / Application.targetFrameRate - clock.Elapsed.TotalSeconds;
            if (wait > 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
            double now = clock.Elapsed.TotalSeconds;
            float realDelta = (float)Math.Min(now - lastFrameStart, Time.maximumDeltaTime);
            lastFrameStart = now;
            Time.deltaTime = realDelta * Time.timeScale;
            Time.time += Time.deltaTime;

            Input.keysDown.Clear();
            while (pressedKeys.TryDequeue(out KeyCode key))
            {
                Input.keysDown.Add(key);
            }
            while (posted.TryDequeue(out Action action))
            {
                Run(action);
            }
            float fixedDelta = Time.fixedDeltaTime;
            while (fixedTime + fixedDelta <= Time.time)
            {
                fixedTime += fixedDelta;
                // FixedUpdate here sees this frame's Time.deltaTime and Time.time. In Unity,
                // inside FixedUpdate these read fixedDeltaTime and the fixed-step time.
                CallAll("FixedUpdate");
            }
            // Start runs after this frame's FixedUpdate calls, and CallAll skips scripts not yet
            // started. So a new script gets its first FixedUpdate one frame after its Start,
            // whereas Unity calls Start before the first FixedUpdate.
            StartPending();
            CallAll("Update");
            RunInvokes();
            StepCoroutines(false);
            CallAll("LateUpdate");
            StepCoroutines(true);
            ProcessDestroyQueue();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadNow(scene);
            }
            Input.keysDown.Clear();
            frameCount++;
            return !quitRequested;
        }

        /// <summary>Every GameObject not destroyed, in creation order.</summary>
        internal static IList<GameObject> LiveObjects()
        {
            return objects.ToArray();
        }

        /// <summary>
        /// The scene's number-th (from 1) active object of the script named typeName, in the order
        /// `show` lists them; with none active, the first inactive one.
        /// </summary>
        public static MonoBehaviour FindScript(string typeName, int number = 1)
        {
            List<Component> active = new List<Component>();
            MonoBehaviour inactive = null;
            Func<Component, bool> named = c => c is MonoBehaviour && c.GetType().Name == typeName && c.IsAlive;
            foreach (GameObject go in LiveObjects())
            {
                if (go.transform.parent == null)
                {
                    Collect(go, named, active);
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (named(c) && !go.activeInHierarchy)
                    {
                        inactive = inactive ?? (MonoBehaviour)c;
                    }
                }
            }
            return active.Count >= number ? (MonoBehaviour)active[number - 1] : number == 1 ? inactive : null;
        }

        /// <summary>The active Text, InputField and Toggle components, depth first from each root.</summary>
        public static List<Component> ShownComponents()
        {
            List<Component> shown = new List<Component>();
            foreach (GameObject go in LiveObjects())
            {
                if (go.transform.parent == null)
                {
                    Collect(go, c => (c is Text || c is InputField || c is Toggle) && ((Behaviour)c).enabled, shown);
                }
            }
            return shown;
        }

        static void Collect(GameObject go, Func<Component, bool> match, List<Component> found)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (match(c))
                {
                    found.Add(c);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Collect(child.gameObject, match, found);
            }
        }

        public static string PathOf(Transform transform)
        {
            string path = transform.gameObject.name;
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                path = t.gameObject.name + "/" + path;
            }
            return path;
        }

        // ---- scenes ----

        internal static int SceneIndex(string name)
        {
            return sceneOrder.IndexOf(name);
        }

        internal static void RequestScene(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Console.Error.WriteLine("Scene '" + name + "' couldn't be loaded because it is not in the scene table.");
                return;
            }
            pendingScene = name;
        }

        internal static void RequestScene(int index)
        {
            if (index < 0 || index >= sceneOrder.Count)
            {
                Console.Error.WriteLine("Scene with build index " + index + " couldn't be loaded because it is not in the scene table.");
                return;
            }
            pendingScene = sceneOrder[index];
        }

        static void LoadNow(string name)
        {
            if (!scenes.TryGetValue(name, out Action<SceneBuilder> build))
            {
                Console.Error.WriteLine("Scene '" + name + "' couldn't be loaded because it is not in the scene table.");
                return;
            }
            foreach (GameObject go in LiveObjects())
            {
                if (go.transform.parent == null && !go.keptOnLoad)
                {
                    DestroyNow(go);
                }
            }
            loadedScene = name;
            SceneBuilder builder = new SceneBuilder();
            suppressAwake++;
            try
            {
                build(builder);
                foreach (MonoBehaviour script in builder.scripts)
                {
                    FillReferences(script);
                }
            }
            finally
            {
                suppressAwake--;
            }
            foreach (GameObject go in LiveObjects())
            {
                if (go.transform.parent == null)
                {
                    WakeTree(go);
                }
            }
        }

        // ---- objects and components ----

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            objects.Remove(go);
        }

        internal static Component AddComponent(GameObject go, Type type, bool fill)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return go.transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            go.components.Add(c);
            if (fill)
            {
                suppressAwake++;
                try
                {
                    FillReferences(c);
                }
                finally
                {
                    suppressAwake--;
                }
            }
            if (suppressAwake == 0 && go.activeInHierarchy)
            {
                if (fill)
                {
                    WakeTree(go);
                }
                else if (c is MonoBehaviour mb)
                {
                    Wake(mb);
                }
            }
            return c;
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.awoken || !mb.IsAlive)
            {
                return;
            }
            mb.awoken = true;
            SendMessage(mb, "Awake");
            if (mb.enabled && mb.IsAlive && mb.gameObject.activeInHierarchy)
            {
                SendMessage(mb, "OnEnable");
            }
        }

        static void WakeTree(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Wake(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                WakeTree(child.gameObject);
            }
        }

        /// <summary>The object's activeInHierarchy changed: OnEnable/Awake or OnDisable down its tree.</summary>
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (suppressAwake > 0 && nowActive)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.IsAlive)
                {
                    if (nowActive)
                    {
                        if (!mb.awoken)
                        {
                            Wake(mb);
                        }
                        else if (mb.enabled)
                        {
                            SendMessage(mb, "OnEnable");
                        }
                    }
                    else if (mb.awoken)
                    {
                        if (mb.enabled)
                        {
                            SendMessage(mb, "OnDisable");
                        }
                        StopCoroutines(mb, co => true);
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    ActiveChanged(child.gameObject, nowActive);
                }
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if ((object)obj != null && !obj.destroyed && !destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        static void ProcessDestroyQueue()
        {
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                bool wasActive = go.activeInHierarchy;
                foreach (Component c in go.components.ToArray())
                {
                    EndComponent(c, wasActive);
                }
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                go.transform.SetParentQuiet(null);
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c && !(obj is Transform))
            {
                EndComponent(c, c.gameObject.activeInHierarchy);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else if (!(obj is Component))
            {
                obj.destroyed = true;
            }
        }

        static void EndComponent(Component c, bool wasActive)
        {
            if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
            {
                if (wasActive && mb.enabled)
                {
                    SendMessage(mb, "OnDisable");
                }
                SendMessage(mb, "OnDestroy");
                StopCoroutines(mb, co => true);
                CancelInvokes(mb, null);
            }
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            lock (methods)
            {
                if (methods.TryGetValue((type, name), out MethodInfo found))
                {
                    return found;
                }
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length == 0 && !m.ContainsGenericParameters)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                methods[(type, name)] = found;
                return found;
            }
        }

        internal static object SendMessage(MonoBehaviour mb, string name)
        {
            MethodInfo method = FindMethod(mb.GetType(), name);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static List<MonoBehaviour> ActiveBehaviours()
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb && mb.enabled && mb.awoken)
                    {
                        found.Add(mb);
                    }
                }
            }
            return found;
        }

        static void StartPending()
        {
            foreach (MonoBehaviour mb in ActiveBehaviours())
            {
                if (!mb.started && mb.isActiveAndEnabled && mb.IsAlive)
                {
                    mb.started = true;
                    if (SendMessage(mb, "Start") is IEnumerator routine)
                    {
                        StartCoroutine(mb, routine, "Start");
                    }
                }
            }
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in ActiveBehaviours())
            {
                if (mb.started && mb.isActiveAndEnabled && mb.IsAlive)
                {
                    SendMessage(mb, message);
                }
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
        {
            invokes.Add(new InvokeEntry { owner = owner, methodName = methodName, due = Time.time + time, repeatRate = repeatRate });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string methodName)
        {
            invokes.RemoveAll(i => i.owner == (object)owner && (methodName == null || i.methodName == methodName));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry entry in invokes.ToArray())
            {
                if (!invokes.Contains(entry) || Time.time < entry.due)
                {
                    continue;
                }
                if (entry.repeatRate < 0)
                {
                    invokes.Remove(entry);
                }
                else
                {
                    entry.due += Math.Max(entry.repeatRate, 0.0001f);
                }
                if (entry.owner.IsAlive)
                {
                    // A method name the owner lacks is skipped silently, since SendMessage then
                    // returns null. Unity logs an error that the invoked method couldn't be
                    // called.
                    SendMessage(entry.owner, entry.methodName);
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner == (object)owner && !co.done && match(co))
                {
                    Finish(co);
                }
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        static void Advance(Coroutine co)
        {
            co.stepFrame = frameCount;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.done)
                {
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingOn = yielded;
                if (yielded is WaitForSeconds wait)
                {
                    co.waitUntil = Time.time + wait.seconds;
                }
                return;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object waitingOn = co.waitingOn;
            if (waitingOn is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame)
            {
                return false;
            }
            if (waitingOn is WaitForSeconds)
            {
                return Time.time >= co.waitUntil;
            }
            if (waitingOn is WWW www)
            {
                return www.isDone;
            }
            if (waitingOn is Coroutine other)
            {
                return other.done;
            }
            if (waitingOn is AsyncOperation operation)
            {
                return operation.isDone;
            }
            return co.stepFrame < frameCount;
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                {
                    continue;
                }
                if (!co.owner.IsAlive)
                {
                    Finish(co);
                    continue;
                }
                if (Ready(co, endOfFrame))
                {
                    Advance(co);
                }
            }
        }

        // ---- serialized references ----

        static bool IsObjectType(Type type)
        {
            return typeof(Object).IsAssignableFrom(type);
        }

        static bool IsEngineType(Type type)
        {
            return type.Namespace != null && type.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal);
        }

        static Type ListItemType(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
        }

        /// <summary>The fields Unity would serialize, from the script's own class down to the engine's.</summary>
        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && !IsEngineType(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly)
                    {
                        yield return f;
                    }
                }
            }
        }

        static bool IsSerializableClass(Type type)
        {
            return type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false)
                && !IsObjectType(type) && !typeof(Delegate).IsAssignableFrom(type)
                && (type.Namespace == null || !type.Namespace.StartsWith("System", StringComparison.Ordinal))
                && type.GetConstructor(Type.EmptyTypes) != null;
        }

        static void FillReferences(Component owner)
        {
            FillFields(owner, owner, 0);
        }

        /// <summary>Fills the serialized fields of a script, or of a [Serializable] class it holds (7 levels deep, as Unity).</summary>
        static void FillFields(object target, Component owner, int depth)
        {
            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                Type type = field.FieldType;
                object value = field.GetValue(target);
                Type item = type.IsArray ? type.GetElementType() : ListItemType(type);
                if (IsObjectType(type))
                {
                    if (value == null)
                    {
                        field.SetValue(target, Make(type, owner, field.Name));
                    }
                }
                else if (item != null)
                {
                    if (value == null)
                    {
                        value = type.IsArray ? Array.CreateInstance(item, 0) : Activator.CreateInstance(type);
                        field.SetValue(target, value);
                    }
                    IList list = (IList)value;
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (IsObjectType(item) && list[i] == null)
                        {
                            list[i] = Make(item, owner, field.Name + " " + i);
                        }
                        else if (IsSerializableClass(item) && depth < 7)
                        {
                            list[i] = list[i] ?? Activator.CreateInstance(item);
                            FillFields(list[i], owner, depth + 1);
                        }
                    }
                }
                else if (type == typeof(string) && value == null)
                {
                    field.SetValue(target, "");
                }
                else if (IsSerializableClass(type) && depth < 7)
                {
                    if (value == null)
                    {
                        value = Activator.CreateInstance(type);
                        field.SetValue(target, value);
                    }
                    FillFields(value, owner, depth + 1);
                }
            }
        }

        static Object Make(Type type, Component owner, string name)
        {
            if (typeof(Component).IsAssignableFrom(type) && !IsEngineType(type))
            {
                Object existing = FindLive(type);
                if (existing != null || type.IsAbstract)
                {
                    return existing;
                }
                GameObject holder = new GameObject(type.Name);
                holder.transform.SetParent(owner.transform);
                return AddComponent(holder, type, true);
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(name);
                go.standsForPrefab = true;
                go.transform.SetParent(owner.transform);
                if (type == typeof(GameObject))
                {
                    return go;
                }
                return type.IsAbstract ? null : AddComponent(go, type, true);
            }
            if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
            {
                return null;
            }
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        /// <summary>The first live object of the type, one of the loaded scene before one kept from an earlier scene.</summary>
        static Object FindLive(Type type)
        {
            Object kept = null;
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c) && c.IsAlive)
                    {
                        if (!go.transform.root.gameObject.keptOnLoad)
                        {
                            return c;
                        }
                        kept = kept ?? c;
                    }
                }
            }
            return kept;
        }

        // ---- Instantiate ----

        internal static GameObject Clone(GameObject source)
        {
            if ((object)source == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from)
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            if (suppressAwake == 0)
            {
                WakeTree(copy);
            }
            return copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.standsForPrefab = source.standsForPrefab;
            copy.SetActiveQuiet(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform) && c.IsAlive)
                {
                    Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    cc.owner = copy;
                    copy.components.Add(cc);
                    map[c] = cc;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParentQuiet(copy.transform);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false);
                    if (f.IsInitOnly || (!engine && !serialized))
                    {
                        continue;
                    }
                    if (engine && (f.Name == "awoken" || f.Name == "started" || f.Name == "parentTransform"))
                    {
                        continue;
                    }
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object copy) ? copy : o;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value != null && IsSerializableClass(value.GetType()))
            {
                object copy = Activator.CreateInstance(value.GetType());
                foreach (FieldInfo f in SerializedFields(value.GetType()))
                {
                    f.SetValue(copy, Remap(f.GetValue(value), map));
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            // Reference values not handled above come back as the same object, so source and clone
            // share it; examples are a Dictionary or an instance of a class without
            // [Serializable]. Unity doesn't serialize such fields, so its clone keeps what the new
            // script's own construction set.
            return value;
        }
    }
}
