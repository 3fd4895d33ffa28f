// Stand-in for the Ebac singleton plug-in: Singleton<T>, whose Awake sets the static instance (see README).
using UnityEngine;

namespace Ebac.Core.Singleton
{
    public partial class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T instance;

        protected virtual void Awake()
        {
            instance = this as T;
        }
    }
}

/// <summary>
/// The game's scripts name the singleton without its namespace; this is the same class under that name.
/// </summary>
public partial class Singleton<T> : Ebac.Core.Singleton.Singleton<T> where T : MonoBehaviour
{
}
