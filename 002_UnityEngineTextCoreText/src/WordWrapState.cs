/*
 * Declares a struct whose single public ushort field is copied whenever the struct is assigned.
 */
using UnityEngine.TextCore;


namespace UnityEngine.TextCore.Text
{
    internal struct WordWrapState
    {
        public ushort materialReferenceStack;
    }
}
