/*
 * A public struct carrying a public list of TMP_Character values in the field named alignment.
 */
using System.Collections.Generic;
using UnityEngine;


namespace TMPro
{
    public struct TMP_LineInfo
    {
        public List<TMP_Character> alignment;
    }
}
