/*
 * Applies fixed appearance choices to a player model in Start, where a value of -1 (the default)
 * leaves that part unchanged. Skin parts go through the PlayerSkin in the children, and the
 * accessory through this object's AccessoryManager.
 */
using UnityEngine;

public class SetPlayerSkinForCinematic : MonoBehaviour {

    public int clothingColor = -1;
    public int skinColor = -1;
    public int eye = -1;
    public int mouth = -1;
    public int accessory = -1;

    void Start() {

        if (clothingColor >= 0) {
            GetComponentInChildren<PlayerSkin>().SetClothingColor(clothingColor);
        }
        if (skinColor >= 0) {
            GetComponentInChildren<PlayerSkin>().SetSkinColor(skinColor);
        }
        if (eye >= 0) {
            GetComponentInChildren<PlayerSkin>().SetEye(eye);
        }
        if (mouth >= 0) {
            GetComponentInChildren<PlayerSkin>().SetMouth(mouth);
        }
        if (accessory >= 0) {
            GetComponent<AccessoryManager>().SetAccessoryPublic(accessory);
        }
    }
}
