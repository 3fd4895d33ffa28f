/*
 * Declares a static class with one private parameterless native method and no managed code.
 */
using System.Runtime.CompilerServices;
using UnityEngine.TextCore;
using UnityEngine.TextCore.Text;


namespace UnityEngine.TextCore.Text
{
    internal static class TextGenerationInfo
    {
        /// <summary>
        /// InternalCall means the runtime supplies this method's body, so it has no C#
        /// implementation.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        private static extern void GetTextRenderingIndices_Injected();
    }
}
