/*
 * Part of the input field class that exposes a public way to rerun the label update with a value
 * from the caller.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.TextCore;


namespace TMPro
{
    public partial class TMP_InputField : Selectable
    {
        /// <summary>
        /// Passes value straight to UpdateLabel and returns its status unchanged; no checks are
        /// made here.
        /// </summary>
        public TouchScreenKeyboard.Status ForceLabelUpdate(ushort value)
        {
            return UpdateLabel(value);
        }
    }
}
