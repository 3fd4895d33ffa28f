/*
 * Captures the main thread's SynchronizationContext in a persistent object created at startup, so
 * Post can queue actions onto it from any thread. Until Awake has captured the context, Post runs
 * the action at once on the caller's thread.
 */
using System;
using System.Threading;
using UnityEngine;

public sealed class MainThreadDispatcher : MonoBehaviour
{
    static SynchronizationContext _ctx;

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
    static void Install()
    {
        if (_ctx == null)
        {
            var go = new GameObject(nameof(MainThreadDispatcher));
            DontDestroyOnLoad(go);
            go.AddComponent<MainThreadDispatcher>();
        }
    }

    void Awake()
    {
        if (_ctx == null) _ctx = SynchronizationContext.Current;
    }

    public static void Post(Action action)
    {
        if (_ctx == null) { action(); return; }
        _ctx.Post(_ => action(), null);
    }
}
