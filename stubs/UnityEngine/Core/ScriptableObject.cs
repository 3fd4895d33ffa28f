// Stand-in for the Unity engine: ScriptableObject, a data object outside the scene (see README).
using System;

namespace UnityEngine
{
    public partial class ScriptableObject : Object
    {
        internal bool m_OnEnableCalled;

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Cloner.Construct(type);
            Lifecycle.AwakeScriptable(so);
            return so;
        }

        public static ScriptableObject CreateInstance(string className)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = asm.GetType(className);
                if (t != null) return CreateInstance(t);
            }
            return null;
        }

        /// <summary>
        /// The body is empty, so nothing is marked as changed here; in the Unity editor this marks
        /// the object dirty so that it gets saved.
        /// </summary>
        public void SetDirty()
        {
        }
    }
}
