/*
 * A serializable class holding two private dictionaries from int keys to long values, one for
 * first-glyph and one for second-glyph adjustments.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.TextCore;

#pragma warning disable 0414

namespace TMPro
{
    [System.Serializable]
    public class KerningPair
    {
        private Dictionary<int, long> m_FirstGlyphAdjustments;
        private Dictionary<int, long> m_SecondGlyphAdjustments;
    }
}
