// Stand-in for the Unity engine: the frame loop, coroutines and Invoke (see README).
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class EngineLoop
    {
        static readonly List<Component> s_Updatables = new List<Component>();
        static readonly List<Component> s_PendingStart = new List<Component>();
        static readonly List<KeyValuePair<Object, double>> s_DestroyQueue = new List<KeyValuePair<Object, double>>();

        internal static void RegisterUpdates(Component c) => s_Updatables.Add(c);

        internal static void QueueStart(Component c) => s_PendingStart.Add(c);

        internal static void QueueDestroy(Object obj, float t) => s_DestroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.FrameTime + t));

        internal static void RunFrame()
        {
            EngineSynchronizationContext.Install();
            RuntimeInitialize.BeforeFirstScene();
            SceneManager.ProcessPendingLoads();
            Time.BeginFrame();
            Input.BeginFrame();
            RunPendingStarts();
            while (Time.NextFixedStep())
            {
                Time.s_InFixedStep = true;
                try
                {
                    CallAll(m => m.FixedUpdate);
                    Physics.Step();
                }
                finally
                {
                    Time.s_InFixedStep = false;
                }
            }
            Physics.SendMouseEvents();
            CallAll(m => m.Update);
            EngineSynchronizationContext.Pump();
            Invokes.Run();
            Coroutines.Resume(Coroutines.Phase.Update);
            RunPendingStarts();
            CallAll(m => m.LateUpdate);
            Coroutines.Resume(Coroutines.Phase.EndOfFrame);
            ProcessDestroyQueue();
            SceneManager.ProcessPendingLoads();
        }

        static void RunPendingStarts()
        {
            while (s_PendingStart.Count > 0)
            {
                Component[] batch = s_PendingStart.ToArray();
                s_PendingStart.Clear();
                foreach (Component c in batch)
                {
                    c.m_StartPending = false;
                    if (c.m_Destroyed || c.m_Started) continue;
                    if (!c.m_Enabled || !c.m_OnEnableCalled || !c.m_GameObject.activeInHierarchy) continue;
                    c.m_Started = true;
                    Lifecycle.CallStart(c, Lifecycle.MethodsOf(c.GetType()).Start);
                }
            }
        }

        static void CallAll(System.Func<Lifecycle.Methods, MethodInfo> pick)
        {
            bool dead = false;
            foreach (Component c in s_Updatables.ToArray())
            {
                if (c.m_Destroyed)
                {
                    dead = true;
                    continue;
                }
                if (!c.m_Started || !c.m_Enabled || !c.m_GameObject.activeInHierarchy) continue;
                MethodInfo mi = pick(Lifecycle.MethodsOf(c.GetType()));
                if (mi != null) Lifecycle.Call(c, mi);
            }
            if (dead) s_Updatables.RemoveAll(c => c.m_Destroyed);
        }

        static void ProcessDestroyQueue()
        {
            if (s_DestroyQueue.Count == 0) return;
            var due = new List<Object>();
            double now = Time.FrameTime;
            s_DestroyQueue.RemoveAll(p =>
            {
                if (p.Value > now + 1e-9) return false;
                due.Add(p.Key);
                return true;
            });
            foreach (Object o in due) Lifecycle.DestroyNow(o);
        }

        internal static void CallOnAll(System.Func<Lifecycle.Methods, MethodInfo> pick, object[] args)
        {
            foreach (GameObject go in Registry.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c.m_Destroyed || !c.m_Enabled) continue;
                    MethodInfo mi = pick(Lifecycle.MethodsOf(c.GetType()));
                    if (mi != null) Lifecycle.Call(c, mi, args);
                }
            }
        }
    }

    internal static class Coroutines
    {
        internal enum Phase
        {
            Update,
            EndOfFrame
        }

        internal enum WaitKind
        {
            None,
            NextFrame,
            Seconds,
            Routine,
            EndOfFrame,
            Operation
        }

        static readonly List<Coroutine> s_All = new List<Coroutine>();
        static Phase s_Phase = Phase.Update;
        static bool s_InLoop;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new System.NullReferenceException("routine is null");
            if (owner.m_Destroyed || owner.m_GameObject is null || !owner.m_GameObject.activeInHierarchy || !owner.m_GameObject.IsInScene)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!", owner);
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            s_All.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.m_WaitKind = WaitKind.None;
            co.m_WaitOn = null;
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0)
                {
                    co.m_Done = true;
                    return;
                }
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    co.m_Done = true;
                    Debug.LogException(e, co.m_Owner);
                    return;
                }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    continue;
                }
                object y = top.Current;
                switch (y)
                {
                    case null:
                        Wait(co, WaitKind.NextFrame);
                        return;
                    case WaitForSeconds w:
                        Wait(co, WaitKind.Seconds);
                        co.m_ResumeTime = Time.FrameTime + w.m_Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        Wait(co, WaitKind.EndOfFrame);
                        co.m_ResumeFrame = s_InLoop && s_Phase == Phase.EndOfFrame ? Time.frameCount + 1 : Time.frameCount;
                        return;
                    case Coroutine c:
                        if (c.m_Done) continue;
                        Wait(co, WaitKind.Routine);
                        co.m_WaitOn = c;
                        return;
                    case AsyncOperation op:
                        if (op.isDone) continue;
                        Wait(co, WaitKind.Operation);
                        co.m_WaitOn = op;
                        return;
                    case IEnumerator nested:
                        co.m_Stack.Push(nested);
                        continue;
                    // Any other yielded value resumes on the next frame's update phase in this
                    // stub, WaitForFixedUpdate included; Unity resumes a WaitForFixedUpdate after
                    // the next fixed step instead.
                    default:
                        Wait(co, WaitKind.NextFrame);
                        return;
                }
            }
        }

        static void Wait(Coroutine co, WaitKind kind)
        {
            co.m_WaitKind = kind;
            co.m_ResumeFrame = Time.frameCount + 1;
        }

        static bool Ready(Coroutine co, Phase phase)
        {
            switch (co.m_WaitKind)
            {
                case WaitKind.NextFrame: return phase == Phase.Update && Time.frameCount >= co.m_ResumeFrame;
                case WaitKind.Seconds: return phase == Phase.Update && Time.FrameTime >= co.m_ResumeTime - 1e-7;
                case WaitKind.Routine: return phase == Phase.Update && ((Coroutine)co.m_WaitOn).m_Done;
                case WaitKind.Operation: return phase == Phase.Update && ((AsyncOperation)co.m_WaitOn).isDone;
                case WaitKind.EndOfFrame: return phase == Phase.EndOfFrame && Time.frameCount >= co.m_ResumeFrame;
                default: return false;
            }
        }

        internal static void Resume(Phase phase)
        {
            s_Phase = phase;
            s_InLoop = true;
            try
            {
                foreach (Coroutine co in s_All.ToArray())
                {
                    if (co.m_Done || !Ready(co, phase)) continue;
                    if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.activeInHierarchy) continue;
                    Step(co);
                }
                s_All.RemoveAll(c => c.m_Done);
            }
            finally
            {
                s_InLoop = false;
                s_Phase = Phase.Update;
            }
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in s_All)
                if (co.m_Owner == owner && co.m_Routine == routine) co.m_Done = true;
        }

        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.m_Owner, owner)) routine.m_Done = true;
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in s_All)
                if (co.m_Owner == owner && co.m_MethodName == methodName) co.m_Done = true;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_All)
                if (ReferenceEquals(co.m_Owner, owner)) co.m_Done = true;
        }
    }

    internal static class Invokes
    {
        sealed class Entry
        {
            public MonoBehaviour Owner;
            public string Method;
            public double Time;
            public float Repeat;
            public bool Cancelled;
        }

        static readonly List<Entry> s_Entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string methodName, float time, float repeatRate)
        {
            s_Entries.Add(new Entry { Owner = owner, Method = methodName, Time = UnityEngine.Time.FrameTime + time, Repeat = repeatRate });
        }

        internal static void Cancel(MonoBehaviour owner, string methodName)
        {
            foreach (Entry e in s_Entries)
                if (ReferenceEquals(e.Owner, owner) && (methodName == null || e.Method == methodName)) e.Cancelled = true;
            s_Entries.RemoveAll(e => e.Cancelled);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string methodName)
        {
            foreach (Entry e in s_Entries)
                if (!e.Cancelled && ReferenceEquals(e.Owner, owner) && (methodName == null || e.Method == methodName)) return true;
            return false;
        }

        internal static void Run()
        {
            double now = UnityEngine.Time.FrameTime;
            foreach (Entry e in s_Entries.ToArray())
            {
                if (e.Cancelled) continue;
                if (e.Owner.m_Destroyed)
                {
                    e.Cancelled = true;
                    continue;
                }
                if (now < e.Time - 1e-7) continue;
                if (e.Repeat < 0f) e.Cancelled = true;
                else e.Time += e.Repeat > 0f ? e.Repeat : UnityEngine.Time.captureDeltaTime;
                Lifecycle.CallNamed(e.Owner, e.Method, null);
            }
            s_Entries.RemoveAll(e => e.Cancelled);
        }
    }
}
