/*
 * A class with one private static readonly list of TexturePacker_JsonArray.Frame, shared by every
 * instance; the reference cannot be replaced after type initialization.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.TextCore;
using TMPro.SpriteAssetUtilities;

namespace TMPro
{
    public class TMP_TextParsingUtilities
    {
        private static readonly List<TexturePacker_JsonArray.Frame> s_Instance;
    }
}
