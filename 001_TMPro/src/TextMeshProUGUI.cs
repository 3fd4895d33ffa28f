/*
 * A concrete TMP_Text subclass whose RecalculateClipping override calls the inherited version with
 * the same value and returns its status unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.TextCore;


namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
        public override TouchScreenKeyboard.Status RecalculateClipping(ushort value)
        {
            return base.RecalculateClipping(value);
        }
    }
}
