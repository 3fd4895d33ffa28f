/*
 * A serializable partial class exposing a public delegate field that maps a
 * MarkToMarkAdjustmentRecord to a uint; the field is null until something assigns it.
 */
using System;
using UnityEngine;
using UnityEngine.TextCore;
using UnityEngine.UI;

using Object = UnityEngine.Object;


namespace TMPro
{
    [System.Serializable]
    public partial class TMP_TextInfo
    {
        public Func<MarkToMarkAdjustmentRecord, uint> characterInfo;
    }
}
