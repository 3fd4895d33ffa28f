// Stand-in for the Unity engine: Object, the base of every engine object (see README).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public partial class Object
    {
        static int s_NextInstanceId;

        internal int m_InstanceId = -(++s_NextInstanceId) * 2;
        internal bool m_Destroyed;
        internal bool m_BeingDestroyed;
        string m_Name = "";

        internal void InitUninitialized()
        {
            m_InstanceId = -(++s_NextInstanceId) * 2;
            m_Name = "";
        }

        public string name
        {
            get => GetObjectName();
            set => SetObjectName(value);
        }

        internal virtual string GetObjectName() => m_Name;
        internal virtual void SetObjectName(string value) => m_Name = value ?? "";

        public int GetInstanceID() => m_InstanceId;

        public override int GetHashCode() => m_InstanceId;

        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other == null && m_Destroyed;
        }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool IsNull(Object o) => o is null || o.m_Destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = x is null, yNull = y is null;
            if (xNull && yNull) return true;
            if (yNull) return x.m_Destroyed;
            if (xNull) return y.m_Destroyed;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => !IsNull(exists);

        // ---- Instantiate ----

        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent, false, null, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
            => Cloner.Instantiate(original, parent, instantiateInWorldSpace, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
            => Cloner.Instantiate(original, null, true, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
            => Cloner.Instantiate(original, parent, true, position, rotation);

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
            => (T)Instantiate((Object)original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => (T)Instantiate((Object)original, position, rotation, parent);

        // ---- Destroy ----

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineLoop.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            Lifecycle.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNull(target)) return;
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            Transform root = go.transform.root;
            root.gameObject.SetScene(SceneManager.DontDestroyOnLoadHandle);
        }

        // ---- Find ----

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T), false);
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => (T)FindObjectOfType(typeof(T), includeInactive);

        static Object FindObjectOfType(Type type, bool includeInactive)
        {
            foreach (Object o in Registry.Find(type, includeInactive)) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            var list = new List<T>();
            foreach (Object o in Registry.Find(typeof(T), includeInactive)) list.Add((T)o);
            return list.ToArray();
        }

        public static T FindFirstObjectByType<T>() where T : Object => FindObjectOfType<T>();
        public static T FindAnyObjectByType<T>() where T : Object => FindObjectOfType<T>();
    }
}
