/*
 * Part of the sub-mesh component in which SetMaterialDirty forwards its value to UpdateMaterial
 * and returns that status.
 */
using UnityEngine;


namespace TMPro
{
    public partial class TMP_SubMesh : MonoBehaviour
    {
        public TouchScreenKeyboard.Status SetMaterialDirty(ushort value)
        {
            return UpdateMaterial(value);
        }
    }
}
