// Stand-in for the Unity engine: ColorUtility, colours to and from HTML notation (see README).
using System.Globalization;

namespace UnityEngine
{
    public partial class ColorUtility
    {
        public static string ToHtmlStringRGB(Color color)
        {
            Color32 c = color;
            return $"{c.r:X2}{c.g:X2}{c.b:X2}";
        }

    }
}
