// Stand-in for the cakeslice outline plug-in: plain fields, nothing is drawn (see README).
using UnityEngine;

namespace cakeslice
{
    /// <summary>
    /// Marks a renderer to be outlined; color picks one of the effect's outline colours.
    /// </summary>
    public partial class Outline : MonoBehaviour
    {
        public int color;
        public bool eraseRenderer;
    }

    /// <summary>
    /// The camera effect that would draw the outlines.
    /// </summary>
    public partial class OutlineEffect : MonoBehaviour
    {
        public Color lineColor0 = Color.red;
    }
}
