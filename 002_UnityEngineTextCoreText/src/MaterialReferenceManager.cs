/*
 * Declares an internal class whose only state is one private boolean field.
 */
using System.Runtime.CompilerServices;
using UnityEngine.TextCore;


namespace UnityEngine.TextCore.Text
{
    internal class MaterialReferenceManager
    {
        private bool m_ColorGradientReferenceLookup;
    }
}
