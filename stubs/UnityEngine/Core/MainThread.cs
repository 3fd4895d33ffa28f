// Stand-in for the Unity engine: the main thread's synchronization context (await continuations run in the frame loop) and the
// [RuntimeInitializeOnLoadMethod] calls at start-up (see README).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    internal sealed class EngineSynchronizationContext : SynchronizationContext
    {
        static EngineSynchronizationContext s_Instance;
        readonly Queue<KeyValuePair<SendOrPostCallback, object>> m_Queue = new Queue<KeyValuePair<SendOrPostCallback, object>>();
        int m_MainThreadId;

        // Makes the calling thread the engine's main thread (the thread that runs frames).
        internal static void Install()
        {
            if (s_Instance == null) s_Instance = new EngineSynchronizationContext();
            s_Instance.m_MainThreadId = Environment.CurrentManagedThreadId;
            if (Current != s_Instance) SetSynchronizationContext(s_Instance);
        }

        public override SynchronizationContext CreateCopy() => this;

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (m_Queue) m_Queue.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Environment.CurrentManagedThreadId == m_MainThreadId)
            {
                d(state);
                return;
            }
            using var done = new ManualResetEventSlim();
            Post(s =>
            {
                try
                {
                    d(s);
                }
                finally
                {
                    done.Set();
                }
            }, state);
            done.Wait();
        }

        // Runs what other threads (and awaits) posted; called once a frame.
        internal static void Pump()
        {
            if (s_Instance == null) return;
            int n;
            lock (s_Instance.m_Queue) n = s_Instance.m_Queue.Count;
            for (int i = 0; i < n; i++)
            {
                KeyValuePair<SendOrPostCallback, object> item;
                lock (s_Instance.m_Queue) item = s_Instance.m_Queue.Dequeue();
                try
                {
                    item.Key(item.Value);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    internal static class RuntimeInitialize
    {
        static bool s_BeforeDone;
        static bool s_AfterDone;

        internal static void BeforeFirstScene()
        {
            if (s_BeforeDone) return;
            s_BeforeDone = true;
            // Runs the SubsystemRegistration, AfterAssembliesLoaded, BeforeSplashScreen and
            // BeforeSceneLoad methods back to back in one pass, in that order, so nothing happens
            // between those stages here; Unity calls them at separate points of start-up.
            Run(t => t != RuntimeInitializeLoadType.AfterSceneLoad);
        }

        internal static void AfterFirstScene()
        {
            if (s_AfterDone) return;
            s_AfterDone = true;
            Run(t => t == RuntimeInitializeLoadType.AfterSceneLoad);
        }

        static void Run(Func<RuntimeInitializeLoadType, bool> which)
        {
            var calls = new List<KeyValuePair<RuntimeInitializeLoadType, MethodInfo>>();
            foreach (Assembly asm in ScriptAssemblies())
            {
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = Array.FindAll(e.Types, t => t != null);
                }
                foreach (Type t in types)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var a = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                        if (a != null && which(a.loadType) && m.GetParameters().Length == 0 && !m.ContainsGenericParameters)
                            calls.Add(new KeyValuePair<RuntimeInitializeLoadType, MethodInfo>(a.loadType, m));
                    }
                }
            }
            RuntimeInitializeLoadType[] order =
            {
                RuntimeInitializeLoadType.SubsystemRegistration, RuntimeInitializeLoadType.AfterAssembliesLoaded,
                RuntimeInitializeLoadType.BeforeSplashScreen, RuntimeInitializeLoadType.BeforeSceneLoad, RuntimeInitializeLoadType.AfterSceneLoad
            };
            foreach (RuntimeInitializeLoadType type in order)
                foreach (var c in calls)
                    if (c.Key == type) Lifecycle.Call(null, c.Value);
        }

        // The loaded assemblies that reference this one, and those they reference in turn.
        static IEnumerable<Assembly> ScriptAssemblies()
        {
            string engine = typeof(Object).Assembly.GetName().Name;
            var seen = new HashSet<string>();
            var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            var result = new List<Assembly>();
            while (queue.Count > 0)
            {
                Assembly asm = queue.Dequeue();
                string name = asm.GetName().Name;
                if (asm.IsDynamic || !seen.Add(name) || IsFramework(name)) continue;
                AssemblyName[] refs = asm.GetReferencedAssemblies();
                if (Array.Exists(refs, r => r.Name == engine)) result.Add(asm);
                foreach (AssemblyName r in refs)
                {
                    if (seen.Contains(r.Name) || IsFramework(r.Name)) continue;
                    try
                    {
                        queue.Enqueue(Assembly.Load(r));
                    }
                    catch (Exception)
                    {
                        seen.Add(r.Name);
                    }
                }
            }
            return result;
        }

        static bool IsFramework(string name)
            => name.StartsWith("System", StringComparison.Ordinal) || name.StartsWith("Microsoft", StringComparison.Ordinal)
               || name == "mscorlib" || name == "netstandard" || name.StartsWith("xunit", StringComparison.Ordinal);
    }
}
