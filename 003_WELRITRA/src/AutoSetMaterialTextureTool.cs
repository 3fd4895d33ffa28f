/*
 * Holds two inspector-assigned arrays, materials and textures, with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AutoSetMaterialTextureTool : MonoBehaviour
{
   public Material[] materials;
   public Texture[] textures;
}
