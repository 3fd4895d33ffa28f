/*
 * Part of the style sheet asset in which both RefreshStyles and Reset hand their value to
 * LoadStyleDictionaryInternal and return its status, so the two paths give the same result.
 */
using UnityEngine;
using TMPro;
using UnityEngine.TextCore;


namespace TMPro
{
    [System.Serializable]
    public partial class TMP_StyleSheet : ScriptableObject
    {
        public TouchScreenKeyboard.Status RefreshStyles(ushort value)
        {
            return LoadStyleDictionaryInternal(value);
        }

        /// <summary>
        /// Works the same way as RefreshStyles, but because it is private only code inside this
        /// class can call it.
        /// </summary>
        private TouchScreenKeyboard.Status Reset(ushort value)
        {
            return LoadStyleDictionaryInternal(value);
        }
    }
}
