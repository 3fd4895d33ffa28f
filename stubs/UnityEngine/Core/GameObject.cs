// Stand-in for the Unity engine: GameObject, with its components and its active state (see README).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal int m_SceneHandle;
        Transform m_Transform;

        /// <summary>
        /// Any int is stored here. Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted here, and CompareTag just compares strings. Unity throws when a
        /// tag is set that is not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, SceneManager.ActiveHandle, typeof(Transform))
        {
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, int sceneHandle, Type transformType)
        {
            this.name = name;
            m_SceneHandle = sceneHandle;
            m_Transform = (Transform)Activator.CreateInstance(transformType, true);
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Registry.Add(this);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf) return false;
                Transform p = m_Transform.m_Parent;
                return p is null || p.gameObject.activeInHierarchy;
            }
        }

        public Scene scene => new Scene(m_SceneHandle);

        internal bool IsInScene => m_SceneHandle != 0;

        internal void SetScene(int handle)
        {
            m_SceneHandle = handle;
            foreach (Transform child in m_Transform.m_Children) child.gameObject.SetScene(handle);
        }

        internal void SwapTransform(Transform t)
        {
            m_Components[m_Components.IndexOf(m_Transform)] = t;
            m_Transform = t;
        }

        public void SetActive(bool value)
        {
            if (m_Destroyed || value == m_ActiveSelf) return;
            bool parentActive = m_Transform.m_Parent is null || m_Transform.m_Parent.gameObject.activeInHierarchy;
            m_ActiveSelf = value;
            if (!parentActive || !IsInScene) return;
            if (value) Lifecycle.Activate(this);
            else Lifecycle.Deactivate(this);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        // ---- components ----

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType) => Lifecycle.AddComponent(this, componentType);

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (c is T t && !c.m_Destroyed) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in m_Components)
                if (c is T t && !c.m_Destroyed) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            T c = GetComponent<T>();
            if (c != null) return c;
            foreach (Transform child in m_Transform.m_Children)
            {
                c = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (c != null) return c;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            CollectInChildren(includeInactive, results);
        }

        void CollectInChildren<T>(bool includeInactive, List<T> results)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in m_Components)
                if (c is T t && !c.m_Destroyed) results.Add(t);
            foreach (Transform child in m_Transform.m_Children) child.gameObject.CollectInChildren(includeInactive, results);
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = m_Transform; t is not null; t = t.m_Parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var list = new List<T>();
            GetComponentsInParent(includeInactive, list);
            return list.ToArray();
        }

        public void GetComponentsInParent<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            for (Transform t = m_Transform; t is not null; t = t.m_Parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                foreach (Component c in t.gameObject.m_Components)
                    if (c is T x && !c.m_Destroyed) results.Add(x);
            }
        }

        // ---- messages ----

        // ---- find ----

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool path = name.IndexOf('/') >= 0;
            string rel = name.TrimStart('/');
            foreach (GameObject go in Registry.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (!path)
                {
                    if (go.name == name) return go;
                    continue;
                }
                if (go.transform.m_Parent is not null) continue;
                string[] parts = rel.Split('/');
                if (go.name != parts[0]) continue;
                if (parts.Length == 1) return go;
                Transform t = go.transform.Find(rel.Substring(parts[0].Length + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        // Stand-in hook for the start: a prefab, i.e. a GameObject outside every scene. Its scripts get no lifecycle calls and
        // Find* does not see it; Instantiate copies it into the active scene. A child joins it with transform.SetParent
        // (give the child its components after that, so that they stay asleep too).
        public static GameObject CreatePrefab(string name, params Type[] components)
        {
            var go = new GameObject(name, 0, typeof(Transform));
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

    }

}
