// Stand-in for the Unity engine: UnityEvent and UnityAction (see README).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // Listeners added at run time, which an Instantiate copy does not keep (as in the engine), and the persistent
    // calls a scene or prefab file holds (object and method), which a copy keeps, pointed at the copied object.
    [Serializable]
    public abstract partial class UnityEventBase
    {
        readonly List<Delegate> m_Listeners = new List<Delegate>();
        internal readonly List<KeyValuePair<Object, System.Reflection.MethodInfo>> m_Persistent = new List<KeyValuePair<Object, System.Reflection.MethodInfo>>();

        internal void InvokePersistent()
        {
            foreach (var call in m_Persistent.ToArray()) call.Value.Invoke(call.Key, null);
        }

        internal void Add(Delegate d)
        {
            if (d != null) m_Listeners.Add(d);
        }

        internal void Remove(Delegate d)
        {
            int i = m_Listeners.LastIndexOf(d);
            if (i >= 0) m_Listeners.RemoveAt(i);
        }

        internal Delegate[] Listeners => m_Listeners.ToArray();

        public void RemoveAllListeners() => m_Listeners.Clear();
    }

    [Serializable]
    public partial class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);

        public void Invoke()
        {
            InvokePersistent();
            foreach (Delegate d in Listeners) ((UnityAction)d)();
        }
    }

    [Serializable]
    public partial class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);

        public void Invoke(T0 arg0)
        {
            InvokePersistent();
            foreach (Delegate d in Listeners) ((UnityAction<T0>)d)(arg0);
        }
    }
}

namespace UnityEditor.Events
{
    public static partial class UnityEventTools
    {
        /// <summary>A persistent call without arguments to a method of an object, as the editor writes it into a scene.</summary>
        public static void AddVoidPersistentListener(UnityEngine.Events.UnityEventBase unityEvent, UnityEngine.Events.UnityAction call) =>
            unityEvent.m_Persistent.Add(new System.Collections.Generic.KeyValuePair<UnityEngine.Object, System.Reflection.MethodInfo>((UnityEngine.Object)call.Target, call.Method));
    }
}
