// Stand-in for the Unity engine: UnityEvent and UnityAction (see README).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // Only listeners added at run time: an Instantiate copy starts with none (as the engine's copy has no run-time listeners).
    [Serializable]
    public abstract partial class UnityEventBase
    {
        readonly List<Delegate> m_Listeners = new List<Delegate>();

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
            foreach (Delegate d in Listeners) ((UnityAction<T0>)d)(arg0);
        }
    }
}
