// Stand-in for the Unity engine: the object registry and the scripts' lifecycle calls (Awake, OnEnable, Start, OnDisable, OnDestroy) (see README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    internal static class Registry
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<ScriptableObject> s_Assets = new List<ScriptableObject>();
        static int s_Dead;

        internal static void Add(GameObject go) => s_Objects.Add(go);

        internal static void AddAsset(ScriptableObject so) => s_Assets.Add(so);

        internal static void Removed()
        {
            if (++s_Dead > 256 && s_Dead > s_Objects.Count / 2)
            {
                s_Objects.RemoveAll(o => o.m_Destroyed);
                s_Assets.RemoveAll(o => o.m_Destroyed);
                s_Dead = 0;
            }
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.IsInScene) yield return go;
        }

        internal static IEnumerable<Object> Find(Type type, bool includeInactive)
        {
            if (type.IsAssignableFrom(typeof(GameObject)))
            {
                foreach (GameObject go in SceneObjects())
                    if (includeInactive || go.activeInHierarchy) yield return go;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAssignableFrom(typeof(ScriptableObject)))
            {
                foreach (ScriptableObject so in s_Assets.ToArray())
                    if (!so.m_Destroyed && type.IsInstanceOfType(so)) yield return so;
            }
            if (type.IsInterface || typeof(Component).IsAssignableFrom(type) || type.IsAssignableFrom(typeof(Component)))
            {
                foreach (GameObject go in SceneObjects())
                {
                    if (!includeInactive && !go.activeInHierarchy) continue;
                    foreach (Component c in go.m_Components.ToArray())
                        if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
        }
    }

    internal static class Lifecycle
    {
        internal sealed class Methods
        {
            public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy;
            public MethodInfo OnApplicationQuit;
            public bool HasUpdates => Update != null || LateUpdate != null || FixedUpdate != null;
        }

        static readonly Dictionary<Type, Methods> s_Methods = new Dictionary<Type, Methods>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Methods MethodsOf(Type type)
        {
            if (s_Methods.TryGetValue(type, out Methods m)) return m;
            m = new Methods
            {
                Awake = Find(type, "Awake"),
                OnEnable = Find(type, "OnEnable"),
                Start = Find(type, "Start"),
                Update = Find(type, "Update"),
                LateUpdate = Find(type, "LateUpdate"),
                FixedUpdate = Find(type, "FixedUpdate"),
                OnDisable = Find(type, "OnDisable"),
                OnDestroy = Find(type, "OnDestroy"),
                OnApplicationQuit = Find(type, "OnApplicationQuit"),
            };
            s_Methods[type] = m;
            return m;
        }

        static MethodInfo Find(Type type, string name, params Type[] parameters)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                MethodInfo mi = t.GetMethod(name, Flags, null, parameters, null);
                if (mi != null && !mi.IsGenericMethodDefinition) return mi;
            }
            return null;
        }

        // Calls a method of a script the way the engine does: an exception is logged, not thrown.
        internal static object Call(object target, MethodInfo method, object[] args = null)
        {
            if (method == null) return null;
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target as Object);
                return null;
            }
        }

        internal static void CallStart(Component c, MethodInfo start)
        {
            object r = Call(c, start);
            if (r is IEnumerator routine && c is MonoBehaviour mb && !mb.m_Destroyed) Coroutines.Start(mb, routine, "Start");
        }

        internal static bool CallMessage(object target, string methodName, object value)
        {
            MethodInfo mi = FindNamed(target.GetType(), methodName, value != null);
            if (mi == null) return false;
            object r = Call(target, mi, mi.GetParameters().Length == 1 ? new[] { value } : null);
            if (r is IEnumerator routine && target is MonoBehaviour mb && !mb.m_Destroyed) Coroutines.Start(mb, routine, methodName);
            return true;
        }

        internal static object CallNamed(object target, string methodName, object value)
        {
            MethodInfo mi = FindNamed(target.GetType(), methodName, value != null);
            if (mi == null)
            {
                Debug.LogError("Trying to call method " + target.GetType().Name + "." + methodName + " which does not exist.");
                return null;
            }
            return Call(target, mi, mi.GetParameters().Length == 1 ? new[] { value } : null);
        }

        static readonly Dictionary<(Type, string, bool), MethodInfo> s_Named = new Dictionary<(Type, string, bool), MethodInfo>();

        static MethodInfo FindNamed(Type type, string name, bool oneArgFirst)
        {
            if (s_Named.TryGetValue((type, name, oneArgFirst), out MethodInfo found)) return found;
            MethodInfo zero = null, one = null;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(Flags))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
                    int n = mi.GetParameters().Length;
                    if (n == 0 && zero == null) zero = mi;
                    else if (n == 1 && one == null) one = mi;
                }
                if (zero != null || one != null) break;
            }
            return s_Named[(type, name, oneArgFirst)] = oneArgFirst ? one ?? zero : zero ?? one;
        }

        // ---- components ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go.m_Destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                Transform old = go.transform;
                if (type.IsInstanceOfType(old)) return old;
                var t = (Transform)Cloner.Construct(type, go);
                t.m_LocalPosition = old.m_LocalPosition;
                t.m_LocalRotation = old.m_LocalRotation;
                t.m_LocalScale = old.m_LocalScale;
                t.m_Parent = old.m_Parent;
                if (old.m_Parent is not null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = t;
                foreach (Transform child in old.m_Children)
                {
                    child.m_Parent = t;
                    t.m_Children.Add(child);
                }
                old.m_Children.Clear();
                old.m_Destroyed = true;
                go.SwapTransform(t);
                return t;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (r != null && go.GetComponent(r) == null) AddComponent(go, r);
            }
            // Nothing here checks DisallowMultipleComponent, so this stub adds a second such
            // component, unlike Unity, whose AddComponent refuses it.
            var c = (Component)Cloner.Construct(type, go);
            go.m_Components.Add(c);
            if (go.IsInScene && go.activeInHierarchy)
            {
                DoAwake(c);
                if (c.m_Enabled && !c.m_Destroyed && go.activeInHierarchy) Enable(c);
            }
            return c;
        }

        internal static void DoAwake(Component c)
        {
            if (c.m_Awoken) return;
            c.m_Awoken = true;
            Methods m = MethodsOf(c.GetType());
            if (m.HasUpdates) EngineLoop.RegisterUpdates(c);
            Call(c, m.Awake);
        }

        internal static void Enable(Component c)
        {
            if (c.m_OnEnableCalled) return;
            c.m_OnEnableCalled = true;
            if (!c.m_Started && !c.m_StartPending)
            {
                c.m_StartPending = true;
                EngineLoop.QueueStart(c);
            }
            Call(c, MethodsOf(c.GetType()).OnEnable);
        }

        internal static void Disable(Component c)
        {
            if (!c.m_OnEnableCalled) return;
            c.m_OnEnableCalled = false;
            Call(c, MethodsOf(c.GetType()).OnDisable);
        }

        internal static void SetEnabled(Component c, bool value)
        {
            if (c.m_Enabled == value) return;
            c.m_Enabled = value;
            GameObject go = c.m_GameObject;
            if (c.m_Destroyed || go is null || !go.IsInScene || !go.activeInHierarchy) return;
            if (value)
            {
                DoAwake(c);
                Enable(c);
            }
            else
            {
                Disable(c);
            }
        }

        // The object has just become active in the hierarchy.
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c.m_Destroyed) continue;
                DoAwake(c);
                if (c.m_Enabled && !c.m_Destroyed && go.activeInHierarchy) Enable(c);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                GameObject cgo = child.gameObject;
                if (!go.activeInHierarchy) return;
                if (!cgo.m_Destroyed && cgo.m_ActiveSelf) Activate(cgo);
            }
        }

        // The object has just become inactive in the hierarchy.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed) continue;
                Disable(c);
                if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                GameObject cgo = child.gameObject;
                if (!cgo.m_Destroyed && cgo.m_ActiveSelf) Deactivate(cgo);
            }
        }

        // ---- destroy ----

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.m_Destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform t:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    DestroyComponent(c);
                    break;
                case ScriptableObject so:
                    if (so.m_OnEnableCalled)
                    {
                        so.m_OnEnableCalled = false;
                        Call(so, MethodsOf(so.GetType()).OnDisable);
                    }
                    Call(so, MethodsOf(so.GetType()).OnDestroy);
                    so.m_Destroyed = true;
                    Registry.Removed();
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed || go.m_BeingDestroyed) return;
            if (go.IsInScene && go.activeInHierarchy) Deactivate(go);
            var dead = new List<Object>();
            CallOnDestroy(go, dead);
            foreach (Object o in dead)
            {
                o.m_Destroyed = true;
                if (o is MonoBehaviour mb) Forget(mb);
            }
            Transform t = go.transform;
            t.m_Parent?.m_Children.Remove(t);
            Registry.Removed();
        }

        // OnDestroy runs while the objects are still alive (the engine marks them destroyed afterwards).
        static void CallOnDestroy(GameObject go, List<Object> dead)
        {
            if (go.m_Destroyed || go.m_BeingDestroyed) return;
            go.m_BeingDestroyed = true;
            dead.Add(go);
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed || c.m_BeingDestroyed) continue;
                c.m_BeingDestroyed = true;
                dead.Add(c);
                if (c.m_Awoken) Call(c, MethodsOf(c.GetType()).OnDestroy);
            }
            foreach (Transform child in go.transform.m_Children.ToArray()) CallOnDestroy(child.gameObject, dead);
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_BeingDestroyed) return;
            c.m_BeingDestroyed = true;
            GameObject go = c.m_GameObject;
            Disable(c);
            if (c.m_Awoken) Call(c, MethodsOf(c.GetType()).OnDestroy);
            c.m_Destroyed = true;
            Forget(c);
            go?.m_Components.Remove(c);
        }

        static void Forget(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb, null);
            }
        }

        // ---- scriptable objects ----

        internal static void AwakeScriptable(ScriptableObject so)
        {
            Registry.AddAsset(so);
            Methods m = MethodsOf(so.GetType());
            Call(so, m.Awake);
            if (so.m_Destroyed) return;
            so.m_OnEnableCalled = true;
            Call(so, m.OnEnable);
        }

        internal static void Rethrow(Exception e) => ExceptionDispatchInfo.Capture(e).Throw();
    }
}
