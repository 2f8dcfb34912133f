// Stand-in for Unity's engine (an engine is not rebuilt): the host-side frame loop (Host, not Unity API) and the engine's object registry and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    // What the program around the game (the player, tests) calls to drive the engine stand-in.
    public static class Host
    {
        public static float FrameStep { get; set; } = 0.02f;

        public static bool QuitRequested { get; internal set; }

        // One frame in Unity's order: input, Start, FixedUpdate, the physics step (trigger messages), Update, coroutines, LateUpdate, OnGUI, end-of-frame coroutines, Destroy.
        public static void RunFrame()
        {
            Engine.RunFrame();
        }

        public static bool RunUntil(Func<bool> done, float seconds = 10f)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            while (!done())
            {
                if (DateTime.UtcNow >= end)
                {
                    return done();
                }
                RunFrame();
                Thread.Sleep(1);
            }
            return true;
        }

        public static void Reset()
        {
            Engine.Reset();
            QuitRequested = false;
        }

        public static void SetResource(string path, Object asset)
        {
            Resources.Set(path, asset);
        }

        public static void ClearResources()
        {
            Resources.Clear();
        }

        // Input state, as a keyboard and mouse would give it; presses and releases show as Down/Up in the next frame.
        public static void SetKey(KeyCode key, bool down)
        {
            Input.SetKey(key, down);
        }

        public static void SetMouseButton(int button, bool down)
        {
            Input.SetMouseButton(button, down);
        }

        public static void SetMousePosition(Vector3 position)
        {
            Input.mousePosition = position;
        }

        // Holds an axis value (e.g. "Mouse ScrollWheel") until set again or Reset.
        public static void SetAxis(string axisName, float value)
        {
            Input.SetAxis(axisName, value);
        }

        // The image Cursor.SetCursor last set (null: the system arrow).
        public static Texture2D CursorTexture
        {
            get { return Cursor.texture; }
        }

        // The camera devices WebCamTexture.devices lists (one stand-in camera unless set).
        public static string[] WebCamDevices { get; set; } = { "Stand-in Camera" };

        // The picture a playing WebCamTexture shows (scaled to its size); null gives a plain grey frame.
        public static Texture2D WebCamFrame { get; set; }

        // What Application.HasUserAuthorization answers (the user's permission, e.g. for the webcam).
        public static bool UserAuthorized { get; set; } = true;

        // Sends OnCollisionEnter/Stay/Exit (message) to self's object, and its Rigidbody's object, about other.
        public static void SendCollision(string message, Collider self, Collider other)
        {
            Physics.SendTo(self, message, new Collision(other));
        }
    }

    internal static class Engine
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        private static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        private static int mainThreadId = -1;
        private static bool initializersRun;

        internal static bool IsMainThread
        {
            get { return mainThreadId < 0 || mainThreadId == Thread.CurrentThread.ManagedThreadId; }
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void RegisterBehaviour(MonoBehaviour mb)
        {
            behaviours.Add(mb);
        }

        internal static void TrackOperation(AsyncOperation op)
        {
            lock (operations)
            {
                operations.Add(op);
            }
        }

        internal static GameObject[] AllObjects()
        {
            return objects.FindAll(go => !go.destroyed).ToArray();
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.InScene)
                {
                    yield return go;
                }
            }
        }

        // Messages ------------------------------------------------------------------------------

        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            string key = type.AssemblyQualifiedName + ":" + name + ":" + parameterCount;
            MethodInfo found;
            lock (methodCache)
            {
                if (methodCache.TryGetValue(key, out found))
                {
                    return found;
                }
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == parameterCount && !m.ContainsGenericParameters)
                    {
                        found = m;
                        break;
                    }
                }
            }
            lock (methodCache)
            {
                methodCache[key] = found;
            }
            return found;
        }

        private static void Send(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, 0);
            if (m == null)
            {
                return;
            }
            object result = Invoke(mb, m, null);
            IEnumerator routine = result as IEnumerator;
            if (routine != null && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                StartCoroutine(mb, routine, null);
            }
        }

        // To every behaviour on go, enabled or not (as Unity sends physics messages); a coroutine method is started.
        internal static void SendToAll(GameObject go, string message, object value)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                MethodInfo m = FindMethod(mb.GetType(), message, 1);
                object result = m != null ? Invoke(mb, m, new[] { value }) : null;
                if (m == null && (m = FindMethod(mb.GetType(), message, 0)) != null)
                {
                    result = Invoke(mb, m, null);
                }
                IEnumerator routine = result as IEnumerator;
                if (routine != null && !mb.destroyed && go.activeInHierarchy)
                {
                    StartCoroutine(mb, routine, null);
                }
            }
        }

        internal static bool SendMessageTo(MonoBehaviour mb, string message, object value)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, 1);
            if (m != null)
            {
                Invoke(mb, m, new[] { value });
                return true;
            }
            m = FindMethod(mb.GetType(), message, 0);
            if (m != null)
            {
                Invoke(mb, m, null);
                return true;
            }
            return false;
        }

        private static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        // Activation ----------------------------------------------------------------------------

        internal static void WakeBehaviour(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabledValue && !mb.onEnableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                EnableBehaviour(mb);
            }
        }

        internal static void EnableBehaviour(MonoBehaviour mb)
        {
            mb.onEnableCalled = true;
            Send(mb, "OnEnable");
        }

        internal static void DisableBehaviour(MonoBehaviour mb)
        {
            if (mb.onEnableCalled)
            {
                mb.onEnableCalled = false;
                Send(mb, "OnDisable");
            }
        }

        // Awake and OnEnable for every behaviour below go that is now active in the scene.
        internal static void ActivateTree(GameObject go)
        {
            if (!go.InScene || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed && go.activeInHierarchy)
                {
                    WakeBehaviour(mb);
                }
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                ActivateTree(go.transform.GetChild(i).gameObject);
            }
        }

        // OnDisable for the behaviours below go that were active; their coroutines stop.
        internal static void DeactivateTree(GameObject go)
        {
            if (!go.InScene || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed)
                {
                    DisableBehaviour(mb);
                    StopCoroutines(mb, co => true);
                }
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                DeactivateTree(go.transform.GetChild(i).gameObject);
            }
        }

        // Destruction ---------------------------------------------------------------------------

        internal static void QueueDestroy(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DeactivateTree(go);
                DestroyTree(go);
                go.transform.SetParentRaw(null);
                return;
            }
            Component c = obj as Component;
            if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (c != null)
            {
                DestroyComponent(c);
                return;
            }
            AssetBundle bundle = obj as AssetBundle;
            if (bundle != null)
            {
                bundle.Unload(false);
            }
            obj.destroyed = true;
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is Transform))
                {
                    DestroyComponent(c);
                }
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                DestroyTree(go.transform.GetChild(i).gameObject);
            }
            go.transform.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                DisableBehaviour(mb);
                StopCoroutines(mb, co => true);
                if (mb.awoken)
                {
                    Send(mb, "OnDestroy");
                }
                behaviours.Remove(mb);
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        private static void RunPendingDestroys()
        {
            for (int pass = 0; pass < 10 && pendingDestroy.Count > 0; pass++)
            {
                List<KeyValuePair<Object, float>> due = pendingDestroy.FindAll(p => p.Value <= Time.time);
                if (due.Count == 0)
                {
                    return;
                }
                pendingDestroy.RemoveAll(p => p.Value <= Time.time);
                foreach (KeyValuePair<Object, float> p in due)
                {
                    DestroyNow(p.Key);
                }
            }
        }

        // Scene unloading: every root not kept with DontDestroyOnLoad (assets are not in the scene).
        internal static void DestroySceneObjects(bool includeKept)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && !go.isAsset && (includeKept || !go.keepOnLoad))
                {
                    DestroyNow(go);
                }
            }
        }

        // Coroutines ----------------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.root = routine;
            co.methodName = methodName;
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner == (object)owner && match(co))
                {
                    co.done = true;
                    coroutines.Remove(co);
                }
            }
        }

        private static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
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
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                IEnumerator nested = current as IEnumerator;
                if (nested != null && !(current is CustomYieldInstruction))
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingOn = current;
                co.waitFrame = Time.frameCount;
                WaitForSeconds wait = current as WaitForSeconds;
                if (wait != null)
                {
                    co.resumeTime = Time.time + wait.seconds;
                }
                return;
            }
        }

        private static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        private static bool IsReady(Coroutine co, bool endOfFrame)
        {
            object w = co.waitingOn;
            if (w is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame)
            {
                return false;
            }
            Coroutine other = w as Coroutine;
            if (other != null)
            {
                return other.done;
            }
            if (Time.frameCount <= co.waitFrame)
            {
                return false;
            }
            if (w is WaitForSeconds)
            {
                return Time.time >= co.resumeTime;
            }
            AsyncOperation op = w as AsyncOperation;
            if (op != null)
            {
                return op.isDone;
            }
            CustomYieldInstruction custom = w as CustomYieldInstruction;
            if (custom != null)
            {
                return !custom.keepWaiting;
            }
            return true;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                {
                    continue;
                }
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    Finish(co);
                    continue;
                }
                if (IsReady(co, endOfFrame))
                {
                    Step(co);
                }
            }
        }

        // Frame loop ----------------------------------------------------------------------------

        private static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.started && mb.enabledValue && mb.gameObject.InScene && mb.gameObject.activeInHierarchy;
        }

        private static void SendToRunning(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (Runs(mb))
                {
                    Send(mb, message);
                }
            }
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (!mb.started && mb.awoken && !mb.destroyed && mb.enabledValue && mb.gameObject.InScene && mb.gameObject.activeInHierarchy)
                    {
                        mb.started = true;
                        any = true;
                        Send(mb, "Start");
                    }
                }
                if (!any)
                {
                    return;
                }
            }
        }

        private static void RaiseCompletedOperations()
        {
            AsyncOperation[] snapshot;
            lock (operations)
            {
                snapshot = operations.ToArray();
            }
            foreach (AsyncOperation op in snapshot)
            {
                if (op.isDone)
                {
                    lock (operations)
                    {
                        operations.Remove(op);
                    }
                    op.RaiseCompletedIfDone();
                }
            }
        }

        // Static methods marked [RuntimeInitializeOnLoadMethod] in assemblies built against this engine, before-scene ones first.
        private static void RunInitializers()
        {
            List<MethodInfo> before = new List<MethodInfo>();
            List<MethodInfo> after = new List<MethodInfo>();
            string engineName = typeof(Engine).Assembly.GetName().Name;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!Array.Exists(assembly.GetReferencedAssemblies(), r => r.Name == engineName))
                {
                    continue;
                }
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = Array.FindAll(e.Types, t => t != null);
                }
                foreach (Type type in types)
                {
                    foreach (MethodInfo m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        RuntimeInitializeOnLoadMethodAttribute mark = (RuntimeInitializeOnLoadMethodAttribute)Attribute.GetCustomAttribute(m, typeof(RuntimeInitializeOnLoadMethodAttribute));
                        if (mark != null && m.GetParameters().Length == 0 && !m.ContainsGenericParameters && !type.ContainsGenericParameters)
                        {
                            (mark.loadType == RuntimeInitializeLoadType.AfterSceneLoad ? after : before).Add(m);
                        }
                    }
                }
            }
            foreach (MethodInfo m in before.Concat(after))
            {
                try
                {
                    m.Invoke(null, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
            }
        }

        internal static void RunFrame()
        {
            mainThreadId = Thread.CurrentThread.ManagedThreadId;
            if (!initializersRun)
            {
                initializersRun = true;
                // Initializers run at the first RunFrame, before that frame's scene loads
                // complete; in Unity, AfterSceneLoad methods run only after the first scene has
                // loaded and Awake was called.
                RunInitializers();
            }
            // The clock advances by the fixed Host.FrameStep each frame, not by real elapsed time
            // as Unity's deltaTime does.
            Time.Advance(Host.FrameStep);
            Input.BeginFrame();
            SceneManagement.SceneManager.CompletePendingLoads();
            RunStarts();
            // FixedUpdate runs exactly once per frame here; Unity runs it zero or more times per
            // frame to keep pace with the fixed timestep.
            SendToRunning("FixedUpdate");
            Physics.Step();
            SendToRunning("Update");
            RaiseCompletedOperations();
            RunCoroutines(false);
            SendToRunning("LateUpdate");
            // OnGUI is sent once per frame here; Unity calls it once per GUI event, usually
            // several times a frame.
            SendToRunning("OnGUI");
            RunCoroutines(true);
            RunPendingDestroys();
        }

        internal static void Reset()
        {
            mainThreadId = Thread.CurrentThread.ManagedThreadId;
            initializersRun = false;
            pendingDestroy.Clear();
            DestroySceneObjects(true);
            coroutines.Clear();
            lock (operations)
            {
                operations.Clear();
            }
            AssetBundle.UnloadAllAssetBundles(false);
            RenderTexture.active = null;
            Time.ResetClock();
            Physics.ResetState();
            Input.ResetState();
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            SceneManagement.SceneManager.ResetScenes();
        }
    }
}
