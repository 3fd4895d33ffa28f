/*
 * Declares an internal class holding one private ushort field, with range 0 to 65535.
 */
using UnityEngine.TextCore;
using UnityEngine.TextCore.LowLevel;


namespace UnityEngine.TextCore.Text
{
    internal class TextGenerator
    {
        private ushort m_MaterialReferenceStack;
    }
}
