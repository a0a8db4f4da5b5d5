// Stand-in for the Unity player loop, host-facing (not Unity API): steps frames, runs the script lifecycle,
// coroutines, Invoke, destruction, and takes input from the host.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal enum Phase { Idle, Start, Fixed, Update, Coroutines, Invokes, LateUpdate, EndOfFrame, Destroy }

        internal static Phase s_Phase = Phase.Idle;
        private static readonly List<GameObject> s_Roots = new List<GameObject>();
        private static readonly List<Component> s_Scripts = new List<Component>();
        private static readonly List<Object> s_PendingDestroy = new List<Object>();
        private static readonly List<(Object obj, double at)> s_TimedDestroy = new List<(Object, double)>();
        private static readonly ConcurrentQueue<AsyncOperation> s_Completed = new ConcurrentQueue<AsyncOperation>();

        // Raised once at the end of each Step, after pending destroys (used by the SceneManager stand-in).
        internal static event Action EndOfFrame;

        public static float FrameTime { get; set; } = 1f / 30f;
        public static bool QuitRequested { get; set; }

        public static Vector3 MousePosition
        {
            get => Input.s_MousePosition;
            set => Input.s_MousePosition = value;
        }

        public static void KeyDown(KeyCode key) => Input.Enqueue(key, true);
        public static void KeyUp(KeyCode key) => Input.Enqueue(key, false);
        public static void SetAxis(string axisName, float value) => Input.SetAxis(axisName, value);

        public static void Step()
        {
            while (s_Completed.TryDequeue(out var op)) op.DispatchCompleted();

            float dt = FrameTime;
            Time.s_Frame++;
            Time.s_UnscaledDelta = dt;
            Time.s_Unscaled += dt;
            Time.s_Delta = dt * Time.timeScale;
            Time.s_Time += Time.s_Delta;
            Input.BeginFrame();
            s_Scripts.RemoveAll(c => c.m_Destroyed);

            try
            {
                s_Phase = Phase.Start;
                foreach (var c in s_Scripts.ToArray())
                    if (!c.m_Started && c.m_EnableCalled && !c.m_Destroyed)
                    {
                        c.m_Started = true;
                        Lifecycle.CallStart(c);
                    }

                s_Phase = Phase.Fixed;
                float fdt = Time.fixedDeltaTime;
                // At most 100 fixed steps run per Step; after that, fixed time jumps to the
                // current time and the rest of the backlog is dropped. Unity instead limits
                // catch-up through Time.maximumDeltaTime, and here the frame's delta is never
                // clamped.
                for (int n = 0; fdt > 0f && Time.s_FixedTime + fdt <= Time.s_Time; n++)
                {
                    if (n >= 100) { Time.s_FixedTime = Time.s_Time; break; }
                    Time.s_FixedTime += fdt;
                    Time.s_InFixed = true;
                    try { RunScripts(i => i.FixedUpdate); }
                    finally { Time.s_InFixed = false; }
                }

                s_Phase = Phase.Update;
                RunScripts(i => i.Update);

                s_Phase = Phase.Coroutines;
                Scheduler.RunCoroutines();

                s_Phase = Phase.Invokes;
                Scheduler.RunInvokes();

                s_Phase = Phase.LateUpdate;
                RunScripts(i => i.LateUpdate);
                GUI.s_Labels.Clear();
                // OnGUI runs once per Step here, while Unity calls it several times a frame, once
                // for each GUI event such as layout and repaint.
                RunScripts(i => i.OnGUI);

                s_Phase = Phase.EndOfFrame;
                Scheduler.RunEndOfFrame();

                s_Phase = Phase.Destroy;
                for (int i = s_TimedDestroy.Count - 1; i >= 0; i--)
                    if (s_TimedDestroy[i].at <= Time.s_Time)
                    {
                        var obj = s_TimedDestroy[i].obj;
                        s_TimedDestroy.RemoveAt(i);
                        DestroyLater(obj, 0f);
                    }
                ProcessPendingDestroys();
            }
            finally
            {
                Input.EndFrame();
                s_Phase = Phase.Idle;
            }

            try { EndOfFrame?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        private static void RunScripts(Func<Lifecycle.TypeInfo, System.Reflection.MethodInfo> pick)
        {
            foreach (var c in s_Scripts.ToArray())
            {
                var m = pick(c.m_Info);
                if (m != null && c.m_Started && c.m_EnableCalled && !c.m_Destroyed) Lifecycle.Call(c, m);
            }
        }

        private static void ProcessPendingDestroys()
        {
            while (s_PendingDestroy.Count > 0)
            {
                var batch = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
        }

        public static IEnumerable<GameObject> RootObjects()
        {
            var list = new List<GameObject>();
            foreach (var go in s_Roots)
                if (!go.m_Destroyed && !go.IsAsset) list.Add(go);
            return list;
        }

        public static bool IsDontDestroyOnLoad(GameObject go) => !Object.IsNull(go) && go.transform.root.gameObject.m_DontDestroyOnLoad;

        public static void DestroySceneObjects()
        {
            foreach (var go in RootObjects())
                if (!go.m_DontDestroyOnLoad) DestroyNow(go);
        }

        public static void Quit()
        {
            // Only raises the flag and calls OnApplicationQuit on scripts that have had Awake.
            // Unlike a quitting Unity player, no OnDisable or OnDestroy follows, and the objects
            // stay in place.
            QuitRequested = true;
            foreach (var c in s_Scripts.ToArray())
                if (c.m_Awoken && !c.m_Destroyed) Lifecycle.Call(c, c.m_Info.OnApplicationQuit);
        }

        public static void Reset()
        {
            foreach (var go in RootObjects()) DestroyNow(go);
            s_PendingDestroy.Clear();
            s_TimedDestroy.Clear();
            s_Scripts.RemoveAll(c => c.m_Destroyed);
            Scheduler.Clear();
            while (s_Completed.TryDequeue(out _)) { }
            Time.Clear();
            Input.Clear();
            QuitRequested = false;
            s_Phase = Phase.Idle;
        }

        internal static void QueueCompleted(AsyncOperation op) => s_Completed.Enqueue(op);

        internal static void AddRoot(GameObject go)
        {
            if (!s_Roots.Contains(go)) s_Roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go) => s_Roots.Remove(go);

        internal static void Register(Component c)
        {
            c.m_Info = Lifecycle.Info(c.GetType());
            if (c.m_Info.Any) s_Scripts.Add(c);
        }

        // Awake (once) and OnEnable for a component whose object is live in the scene.
        internal static void Activate(Component c)
        {
            if (c.m_Destroyed || !c.m_GameObject.Live) return;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Lifecycle.Call(c, c.m_Info.Awake);
                if (c.m_Destroyed || !c.m_GameObject.Live) return;
            }
            if (c.IsEnabled && !c.m_EnableCalled)
            {
                c.m_EnableCalled = true;
                Lifecycle.Call(c, c.m_Info.OnEnable);
            }
        }

        private static void Deactivate(Component c)
        {
            if (c.m_EnableCalled)
            {
                c.m_EnableCalled = false;
                Lifecycle.Call(c, c.m_Info.OnDisable);
            }
            if (c is MonoBehaviour mb) Scheduler.StopAll(mb);
        }

        // Called after SetActive / SetParent / Instantiate: runs activation or deactivation callbacks if liveness changed.
        internal static void LiveChanged(GameObject go, bool wasLive)
        {
            bool now = go.Live;
            if (now == wasLive) return;
            if (now) ActivateTree(go);
            else DeactivateTree(go);
        }

        private static void ActivateTree(GameObject go)
        {
            if (!go.Live) return;
            foreach (var c in go.m_Components.ToArray()) Activate(c);
            foreach (var child in go.transform.m_Children.ToArray())
                if (child.gameObject.activeSelf) ActivateTree(child.gameObject);
        }

        private static void DeactivateTree(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray()) Deactivate(c);
            foreach (var child in go.transform.m_Children.ToArray())
                if (child.gameObject.activeSelf) DeactivateTree(child.gameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.m_Destroyed || b.m_GameObject == null || !b.m_Awoken || !b.m_GameObject.Live) return;
            if (b.enabled && !b.m_EnableCalled)
            {
                b.m_EnableCalled = true;
                Lifecycle.Call(b, b.m_Info.OnEnable);
            }
            else if (!b.enabled && b.m_EnableCalled)
            {
                b.m_EnableCalled = false;
                Lifecycle.Call(b, b.m_Info.OnDisable);
            }
        }

        internal static void DestroyLater(Object obj, float t)
        {
            if (Object.IsNull(obj)) return;
            if (t > 0f) { s_TimedDestroy.Add((obj, Time.s_Time + t)); return; }
            if (obj.m_DestroyPending) return;
            obj.m_DestroyPending = true;
            s_PendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj) || obj.m_Destroying) return;
            obj.m_Destroying = true;
            switch (obj)
            {
                case GameObject go:
                    DestroyCallbacks(go, go.Live);
                    go.transform.Detach();
                    MarkDestroyed(go);
                    break;
                case Transform t:
                    obj.m_Destroying = false;
                    Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    break;
                case Component c:
                    if (c.m_GameObject != null && c.m_GameObject.Live) Deactivate(c);
                    if (c.m_Awoken) Lifecycle.Call(c, c.m_Info.OnDestroy);
                    Forget(c);
                    c.m_GameObject?.m_Components.Remove(c);
                    c.m_Destroyed = true;
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        private static void DestroyCallbacks(GameObject go, bool live)
        {
            var comps = go.m_Components.ToArray();
            if (live) foreach (var c in comps) Deactivate(c);
            foreach (var c in comps)
            {
                if (c.m_Awoken && !c.m_Destroyed) Lifecycle.Call(c, c.m_Info.OnDestroy);
                Forget(c);
            }
            foreach (var child in go.transform.m_Children.ToArray())
                if (!child.m_Destroyed) DestroyCallbacks(child.gameObject, live && child.gameObject.activeSelf);
        }

        private static void Forget(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Scheduler.StopAll(mb);
                Scheduler.CancelInvoke(mb, null);
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (var child in go.transform.m_Children.ToArray()) MarkDestroyed(child.gameObject);
            foreach (var c in go.m_Components) c.m_Destroyed = true;
            go.m_Destroyed = true;
        }

        // Components (or GameObjects) of a type on live scene objects, in hierarchy order.
        internal static List<Object> FindLive(Type type)
        {
            var list = new List<Object>();
            foreach (var root in RootObjects()) Collect(root, type, list);
            return list;
        }

        private static void Collect(GameObject go, Type type, List<Object> list)
        {
            if (!go.Live) return;
            if (type.IsInstanceOfType(go)) list.Add(go);
            foreach (var c in go.m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
            foreach (var child in go.transform.m_Children.ToArray()) Collect(child.gameObject, type, list);
        }
    }
}
