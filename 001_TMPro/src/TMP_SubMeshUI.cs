/*
 * A maskable graphic subclass whose clipping override adds no behavior of its own: it calls the
 * base implementation with the same value and returns the result.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.TextCore;



namespace TMPro
{
    public class TMP_SubMeshUI : MaskableGraphic
    {
        public override TouchScreenKeyboard.Status RecalculateClipping(ushort value)
        {
            return base.RecalculateClipping(value);
        }
    }
}
