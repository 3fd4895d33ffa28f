/*
 * Part of the abstract text base class that exposes rendered width and height as read-only virtual
 * properties and provides an overridable vertex hook.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.TextCore;


namespace TMPro
{
    public abstract partial class TMP_Text : MaskableGraphic
    {
        /// <summary>
        /// Each read calls GetRenderedWidth again, because nothing is cached here; renderedHeight
        /// works the same way.
        /// </summary>
        public virtual Material renderedWidth
        {
            get { return GetRenderedWidth(); }
        }

        public virtual Material renderedHeight
        {
            get { return GetRenderedHeight(); }
        }

        /// <summary>
        /// The body is empty, so calling this on a type that does not override it has no effect.
        /// </summary>
        public virtual void SetVertices(int vertices, Matrix4x4 matrix)
        {
        }
    }
}
