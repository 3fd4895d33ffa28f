/*
 * An internal static generic class whose only state is a static readonly ushort, held separately
 * for each closed type T.
 */
using UnityEngine;

namespace TMPro
{
    internal static class TMP_ListPool<T>
    {
        private static readonly ushort s_ListPool;
    }
}
