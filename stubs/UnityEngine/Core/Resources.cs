// Stand-in for the Unity engine: Resources. No asset folder is here: Load finds what the start registered with Resources.assets (see README).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Resources
    {
        // Set by the start: objects that Resources.Load finds, by path.
        public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path != null && assets.TryGetValue(path, out Object o) && o != null)
            {
                if (systemTypeInstance.IsInstanceOfType(o)) return o;
                if (o is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
            }
            return null;
        }

    }
}
