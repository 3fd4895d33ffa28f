/*
 * Makes a storage building pass its inputs straight into its outputs, and shows the recipe's
 * output icons. LateUpdate moves stock one unit per slot per frame, and the icons refresh when the
 * recipe changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StorageBox : MonoBehaviour
{
    public BuildingScript bs;
    public Image[] resourceIcons;
    public SpriteRenderer[] spriteIcons;
    public SpriteRenderer bigSpriteIcon;

    void Start()
    {
        bs.onRecipeChanged += Update2DResourceIcons;
        Update2DResourceIcons();
    }

    void LateUpdate()
    {
        TransferInputsIntoOutputsInstantly();
    }

    public void TransferInputsIntoOutputsInstantly()
    {
        for (int i = 0; i < bs.currConsumables.Length; i++)
        {
            if (bs.currConsumables[i] > 0)
            {
                bs.currResources[i]++;
                bs.currConsumables[i]--;
            }
            // Input capacity is whatever room the output has left: resourcesMax 50 with 48 stored
            // leaves consumeMax at 2. All slot arrays are indexed up to the length of
            // currConsumables.
            bs.consumeMax[i] = bs.resourcesMax[i] - bs.currResources[i];
        }
    }

    void Update2DResourceIcons()
    {
        Recipe r = bs.recipe;

        bool areAllOutputsSame = false;
        // The single big icon is used only when there are four or more outputs and all are the
        // same item; fewer outputs always use the per-slot icons.
        if (bs.resourcesProduced.Length >= 4)
        {
            areAllOutputsSame = true;
            for (int i = 0; i < bs.resourcesProduced.Length; i++)
            {
                if (bs.resourcesProduced[i] != bs.resourcesProduced[0])
                {
                    areAllOutputsSame = false;
                }
            }
        }

        if (areAllOutputsSame)
        {
            bigSpriteIcon.enabled = true;

            if (r != null && r.outputs.Length > 0 && r.outputs[0] != ItemType.None)
            {
                bigSpriteIcon.sprite = Inventory.instance.getItemData(r.outputs[0]).icon;
            }

            //disable regular icons
            for (int i = 0; i < spriteIcons.Length; i++)
            {
                // Small icons are cleared so that only the big one shows.
                spriteIcons[i].sprite = null;
            }
        }
        else // all output not the same
        {
            bigSpriteIcon.sprite = null;
            //set icons
            for (int i = 0; i < spriteIcons.Length; i++)
            {
                // Slots beyond the recipe's outputs, or slots holding None, are left blank.
                if (r != null && r.outputs.Length > i && r.outputs[i] != ItemType.None)
                {
                    spriteIcons[i].sprite = Inventory.instance.getItemData(r.outputs[i]).icon;
                }
                else //dont have an icon for this newly assigned recipe,
                {
                    spriteIcons[i].sprite = null;
                }
            }
        }
    }
}
