using UnityEngine;
using UnityEngine.UI;

public class TurtleSkin : MonoBehaviour
{
    public SkinnedMeshRenderer skinnedMeshRenderer;
    public Material[] mats;
    public HeadAccessories headAccessories;

    // Start is called before the first frame update
    void Start()
    {
        // Reads the save straight from JSON; with no save the turtle is hidden.
        Game game = JsonManager.LoadGameFromJson();
        if (game != null)
        {
            int skinIndex = game.skinIndex;
            int currAccessory = game.accessoryIndex;
            skinIndex = Mathf.Clamp(skinIndex, 0, mats.Length-1);
            skinnedMeshRenderer.material = mats[skinIndex];
            
            // Accessory 0 means none, so the clamp tops out at MAX_ACCESSORIES and not one less.
            currAccessory = Mathf.Clamp(currAccessory, 0, AccessoryManager.MAX_ACCESSORIES);
            SetAccessory(currAccessory);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void SetAccessory(int currAccessory) {
        Debug.Log("TurtleAccessory:" + currAccessory);
        int accNumber = 0;
        foreach (Transform tf in headAccessories.transform)
        {
            // Child n is shown for accessory n+1, so accessory 0 hides every child.
            tf.gameObject.SetActive(accNumber == currAccessory - 1);
            accNumber += 1;
        }
    }
}
