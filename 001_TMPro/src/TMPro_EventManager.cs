/*
 * A static class exposing one shared dictionary keyed by ulong with FontReference values; readonly
 * fixes only the reference, not the dictionary's contents.
 */
using System.Collections.Generic;
using UnityEngine;


namespace TMPro
{
    public static class TMPro_EventManager
    {
        public static readonly Dictionary<ulong, TMP_DynamicFontAssetUtilities.FontReference> TEXT_STYLE_PROPERTY_EVENT;
    }
}
