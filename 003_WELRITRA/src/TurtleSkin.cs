/*
 * Manages the turtle's look on the character select page. Start loads the saved skin, accessory
 * and cannon indexes, applies the first two, and hides the turtle when no save exists. The next
 * and prev methods cycle the current picks, and UpdateVisuals applies the skin, the accessory and,
 * if present, the cannon.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurtleSkin : MonoBehaviour
{
    public SkinnedMeshRenderer skinnedMeshRenderer;
    public Material[] mats;
    public HeadAccessories headAccessories;

    // Start is called before the first frame update
    public void Start()
    {
        Game game = JsonManager.LoadGameFromJson();
        if (game != null)
        {
            int skinIndex = game.skinIndex;
            int currAccessory = game.accessoryIndex;
            // The saved index is clamped so a stale save can't index past mats.
            skinIndex = Mathf.Clamp(skinIndex, 0, mats.Length-1);
            skinnedMeshRenderer.material = mats[skinIndex];
            
            // Accessory values run from 0 to MAX_ACCESSORIES inclusive, where 0 means none.
            currAccessory = Mathf.Clamp(currAccessory, 0, AccessoryManager.MAX_ACCESSORIES);
            SetAccessory(currAccessory);
            this.currColor = skinIndex;
            this.currAccessory = currAccessory;
            // The cannon index is stored without clamping and is applied only when UpdateVisuals
            // runs.
            this.currCannon = game.cannonIndex;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    // The look being picked on the character select page.
    public int currColor;
    public int currAccessory;
    public int currCannon;

    /// <summary>
    /// Uses the number of cannon children, at least 1 so the modulo never divides by zero. It is 1
    /// when no CannonSkin exists.
    /// </summary>
    int cannonCount => CannonSkin.instance != null ? Mathf.Max(1, CannonSkin.instance.cannonGroup.childCount) : 1;

    public void NextSkin() { currColor = (currColor + 1) % mats.Length; UpdateVisuals(); }
    /// <summary>
    /// Adding length minus 1 before the modulo steps back with wraparound: with 4 materials, 0
    /// becomes 3.
    /// </summary>
    public void PrevSkin() { currColor = (currColor + mats.Length - 1) % mats.Length; UpdateVisuals(); }
    public void NextAccessory() { currAccessory = (currAccessory + 1) % (AccessoryManager.MAX_ACCESSORIES + 1); UpdateVisuals(); }
    /// <summary>
    /// There are MAX_ACCESSORIES + 1 choices. With MAX_ACCESSORIES 5, stepping back from 0 gives 5.
    /// </summary>
    public void PrevAccessory() { currAccessory = (currAccessory + AccessoryManager.MAX_ACCESSORIES) % (AccessoryManager.MAX_ACCESSORIES + 1); UpdateVisuals(); }
    public void NextCannon() { currCannon = (currCannon + 1) % cannonCount; UpdateVisuals(); }
    public void PrevCannon() { currCannon = (currCannon + cannonCount - 1) % cannonCount; UpdateVisuals(); }

    public void SetSkinColor(int index)
    {
        // Out-of-range indexes are clamped to the first or last material.
        currColor = Mathf.Clamp(index, 0, mats.Length - 1);
        UpdateVisuals();
    }

    /// <summary>
    /// Shows the picked skin, accessory and cannon.
    /// </summary>
    public void UpdateVisuals()
    {
        skinnedMeshRenderer.material = mats[currColor];
        SetAccessory(currAccessory);
        if (CannonSkin.instance != null)
        {
            CannonSkin.instance.SetCannon(currCannon);
        }
    }

    void SetAccessory(int currAccessory) {
        Debug.Log("TurtleAccessory:" + currAccessory);
        int accNumber = 0;
        foreach (Transform tf in headAccessories.transform)
        {
            // Accessory n shows child n-1, so 0 hides every child.
            tf.gameObject.SetActive(accNumber == currAccessory - 1);
            accNumber += 1;
        }
    }
}
