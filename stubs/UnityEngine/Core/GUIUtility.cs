// Stand-in for the Unity engine: GUIUtility's clipboard, kept in memory (see README).
namespace UnityEngine
{
    public partial class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }
}
