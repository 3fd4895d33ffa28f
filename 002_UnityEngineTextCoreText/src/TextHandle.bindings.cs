/*
 * Declares an internal class with no members of its own, so it has only those inherited from
 * object.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.TextCore;
using UnityEngine.TextCore.LowLevel;
using UnityEngine.TextCore.Text;


namespace UnityEngine.TextCore.Text
{
    internal class TextHandle
    {
    }
}
