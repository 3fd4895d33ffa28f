// Stand-in for the Unity engine: the profiler; only the namespace is used, by `using UnityEngine.Profiling;` (see README).
namespace UnityEngine.Profiling
{
    public static partial class Profiler { }
}
