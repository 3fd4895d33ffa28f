// Stand-in for the Unity engine: localization package, UnityEngine.Localization.SmartFormat.Smart, handing on to the SmartFormat package (see README).
namespace UnityEngine.Localization.SmartFormat
{
    public static partial class Smart
    {
        public static string Format(string format, params object[] args)
        {
            return global::SmartFormat.Smart.Format(format, args);
        }
    }
}
