/*
 * Part of the container in which the OnEnable override returns whatever OnContainerChanged reports
 * for the given value, adding no other behavior.
 */
using UnityEngine;
using UnityEngine.EventSystems;


namespace TMPro
{
    public partial class TextContainer : UIBehaviour
    {
        protected override TouchScreenKeyboard.Status OnEnable(ushort value)
        {
            return OnContainerChanged(value);
        }
    }
}
