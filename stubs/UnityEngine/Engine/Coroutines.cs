// Stand-in for Unity's coroutine types (Coroutine, yield instructions, AsyncOperation) and the scheduler
// that resumes coroutines and Invoke calls on the frame loop (Unity engine, not available here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly string m_Method;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal object m_Wait;
        internal Scheduler.WaitKind m_Kind;
        internal int m_MinFrame;
        internal double m_Until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_Method = method;
            m_Stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly double m_Until;
        public WaitForSecondsRealtime(float time) { m_Until = Time.s_Unscaled + time; }
        public override bool keepWaiting => Time.s_Unscaled < m_Until;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => !m_Predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => m_Predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        private volatile bool m_IsDone;
        private volatile float m_Progress;
        private bool m_Dispatched;
        private Action<AsyncOperation> m_Completed;
        private readonly object m_Gate = new object();

        public bool isDone => m_IsDone;
        public float progress => m_Progress;
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// This stub only stores the value. In Unity it sets the order in which pending async
        /// operations are carried out.
        /// </summary>
        public int priority { get; set; }

        // Raised on the frame loop (the Step after the operation is done); a handler added later runs at once.
        public event Action<AsyncOperation> completed
        {
            add
            {
                bool now;
                lock (m_Gate) { now = m_Dispatched; if (!now) m_Completed += value; }
                if (now) value?.Invoke(this);
            }
            remove { lock (m_Gate) m_Completed -= value; }
        }

        // For other stand-ins (web requests on any thread, scene loads): report progress and completion.
        internal void SetProgress(float progress) => m_Progress = progress;

        internal void SetDone()
        {
            m_Progress = 1f;
            m_IsDone = true;
            EngineHost.QueueCompleted(this);
        }

        internal void DispatchCompleted()
        {
            Action<AsyncOperation> handlers;
            lock (m_Gate) { m_Dispatched = true; handlers = m_Completed; m_Completed = null; }
            if (handlers == null) return;
            try { handlers(this); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    internal static class Scheduler
    {
        internal enum WaitKind { Frame, Seconds, EndOfFrame, Routine, Async, Custom }

        private sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public double At;
            public float Repeat;
            public int MinFrame;
        }

        private static readonly List<Coroutine> s_Running = new List<Coroutine>();
        private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();

        // A wait set before this frame's coroutine pass may end in that pass; later ones wait for the next frame.
        private static int NextCheckFrame =>
            EngineHost.s_Phase >= EngineHost.Phase.Start && EngineHost.s_Phase < EngineHost.Phase.Coroutines ? Time.s_Frame : Time.s_Frame + 1;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.m_Destroyed || owner.m_GameObject == null || !owner.m_GameObject.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine, method);
            s_Running.Add(co);
            Advance(co);
            return co;
        }

        private static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                var e = co.m_Stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    Finish(co);
                    return;
                }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count > 0) continue;
                    Finish(co);
                    foreach (var waiter in s_Running.ToArray())
                        if (waiter.m_Wait == co && Ready(waiter)) Advance(waiter);
                    return;
                }
                object y = e.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                SetWait(co, y);
                return;
            }
        }

        private static void SetWait(Coroutine co, object y)
        {
            co.m_Wait = y;
            co.m_MinFrame = NextCheckFrame;
            switch (y)
            {
                case WaitForSeconds w:
                    co.m_Kind = WaitKind.Seconds;
                    co.m_Until = Time.s_Time + w.m_Seconds;
                    break;
                case WaitForEndOfFrame _:
                    co.m_Kind = WaitKind.EndOfFrame;
                    co.m_MinFrame = EngineHost.s_Phase >= EngineHost.Phase.Start && EngineHost.s_Phase < EngineHost.Phase.EndOfFrame ? Time.s_Frame : Time.s_Frame + 1;
                    break;
                case Coroutine _:
                    co.m_Kind = WaitKind.Routine;
                    break;
                case AsyncOperation _:
                    co.m_Kind = WaitKind.Async;
                    break;
                case CustomYieldInstruction _:
                    co.m_Kind = WaitKind.Custom;
                    break;
                default:
                    co.m_Kind = WaitKind.Frame;
                    co.m_MinFrame = Time.s_Frame + 1;
                    break;
            }
        }

        private static bool Ready(Coroutine co)
        {
            if (co.m_Done || Time.s_Frame < co.m_MinFrame) return false;
            switch (co.m_Kind)
            {
                case WaitKind.Seconds: return Time.s_Time >= co.m_Until;
                case WaitKind.EndOfFrame: return false;
                case WaitKind.Routine: return ((Coroutine)co.m_Wait).m_Done;
                case WaitKind.Async: return ((AsyncOperation)co.m_Wait).isDone;
                case WaitKind.Custom:
                    try { return !((CustomYieldInstruction)co.m_Wait).keepWaiting; }
                    catch (Exception ex) { Debug.LogException(ex); Finish(co); return false; }
                default: return true;
            }
        }

        internal static void RunCoroutines()
        {
            foreach (var co in s_Running.ToArray())
                if (Ready(co)) Advance(co);
        }

        internal static void RunEndOfFrame()
        {
            foreach (var co in s_Running.ToArray())
                if (!co.m_Done && co.m_Kind == WaitKind.EndOfFrame && Time.s_Frame >= co.m_MinFrame) Advance(co);
        }

        private static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Stack.Clear();
            s_Running.Remove(co);
        }

        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.m_Owner, owner)) Finish(routine);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in s_Running.ToArray())
                if (ReferenceEquals(co.m_Owner, owner) && ReferenceEquals(co.m_Routine, routine)) Finish(co);
        }

        internal static void Stop(MonoBehaviour owner, string method)
        {
            foreach (var co in s_Running.ToArray())
                if (ReferenceEquals(co.m_Owner, owner) && co.m_Method == method) Finish(co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            for (int i = s_Running.Count - 1; i >= 0; i--)
                if (i < s_Running.Count && ReferenceEquals(s_Running[i].m_Owner, owner)) Finish(s_Running[i]);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, At = Time.s_Time + time, Repeat = repeat, MinFrame = NextCheckFrame });
        }

        internal static void RunInvokes()
        {
            foreach (var inv in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(inv)) continue;
                if (inv.Owner.m_Destroyed) { s_Invokes.Remove(inv); continue; }
                if (Time.s_Frame < inv.MinFrame || Time.s_Time < inv.At) continue;
                if (inv.Repeat > 0f) { inv.At += inv.Repeat; inv.MinFrame = Time.s_Frame + 1; }
                else s_Invokes.Remove(inv);
                var m = Lifecycle.FindMethod(inv.Owner.GetType(), inv.Method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.Owner.GetType().Name + "." + inv.Method + " couldn't be called.");
                else Lifecycle.Call(inv.Owner, m);
            }
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            s_Invokes.RemoveAll(i => ReferenceEquals(i.Owner, owner) && (method == null || i.Method == method));

        internal static bool IsInvoking(MonoBehaviour owner, string method) =>
            s_Invokes.Exists(i => ReferenceEquals(i.Owner, owner) && (method == null || i.Method == method));

        internal static void Clear()
        {
            foreach (var co in s_Running) { co.m_Done = true; co.m_Stack.Clear(); }
            s_Running.Clear();
            s_Invokes.Clear();
        }
    }
}
