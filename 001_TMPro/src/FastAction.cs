/*
 * A generic class over three type parameters whose only shown state is a private dictionary
 * mapping int keys to int values.
 */
using System.Collections.Generic;
using UnityEngine;


namespace TMPro
{
    public class FastAction<A, B, C>
    {
        private Dictionary<int, int> delegates;
    }
}
