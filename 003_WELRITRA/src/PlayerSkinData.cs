/*
 * Asset holding the texture, color and material arrays that PlayerSkin indexes when it changes the
 * player's appearance.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerSkinData", menuName = "ScriptableObjects/PlayerSkinData")]
public class PlayerSkinData : ScriptableObject
{
    public Texture[] maleTextures;
    public Texture[] femaleTextures;
    public Texture[] mouthTextures;
    public Texture[] eyeTextures;
    public Color[] skinColors;
    public Material[] hairMats;
}
