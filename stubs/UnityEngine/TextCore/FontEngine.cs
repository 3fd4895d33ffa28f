// Stand-in for the Unity engine: TextCore.LowLevel's FontEngine, the namespace the text module imports (see README).
namespace UnityEngine.TextCore.LowLevel
{
    public static partial class FontEngine
    {
    }
}
