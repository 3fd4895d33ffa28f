/*
 * A class with one static TMP_TextProcessingStack<int> field, shared by every instance.
 */
using UnityEngine;


namespace TMPro
{
    public class MaterialReferenceManager
    {
        private static TMP_TextProcessingStack<int> s_Instance;
    }
}
