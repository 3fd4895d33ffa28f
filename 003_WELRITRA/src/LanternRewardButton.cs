/*
 * Represents one tier of the sky lantern reward track. Initialize reads the tier index from the
 * object's name, sets the lantern threshold, picks the reward by index and fills the popup with
 * localized, Smart-formatted text. UpdateTickAndExclamationMarkVisibility compares the claim flags
 * and lanternsReleased in Game.current against the threshold. It needs index and lanternsRequired,
 * so Initialize must run first.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Localization.SmartFormat;

public class LanternRewardButton : MonoBehaviour
{
    public Button button;

    public GameObject tick;
    public GameObject exclamationMark;
    public Image rewardIcon;

    public PopupScript popupScript;
    public Material uiGreyscaleMaterial;

    /// <summary>
    /// Set only inside Initialize.
    /// </summary>
    public int lanternsRequired
    {
        get;
        private set;
    }

    [ReadOnly] public int index;
    [ReadOnly] public ItemType itemReward = ItemType.NONE;
    [ReadOnly] public int rewardQuantity;

    [ReadOnly] public bool unlocksMooncakeRecipe;
    [ReadOnly] public bool unlocksSkyLanternRecipe;

    public Sprite originalSprite;

    public const int LANTERNS_REQUIRED_PER_REWARD = 5;
    public const int MoonCakeReward_LessIngredients_Index = 4;
    public const int MoonCakeReward_ExtraMooncake_Index = 6;

    public void Initialize()
    {
        index = Toolbox.getIndex(name);
        // Thresholds rise by 5 per tier: index 0 needs 5 lanterns, index 3 needs 20.
        lanternsRequired = (index + 1) * LANTERNS_REQUIRED_PER_REWARD;
        originalSprite = button.image.sprite;

        // Indices without a case here, such as 4, 6, 8 and 9, give no item; their popup bodies
        // come from the later branches.
        switch (index)
        {
            case 0: // skylantern recipe is found.
                unlocksSkyLanternRecipe = true;
                break;
            case 1: // mooncake recipe found
                unlocksMooncakeRecipe = true;
                break;
            case 2:
                rewardQuantity = 10;
                itemReward = ItemType.Mooncake;
                break;
            case 3:
                rewardQuantity = 10;
                itemReward = ItemType.Meat;
                break;
            case 5:
                rewardQuantity = 15;
                itemReward = ItemType.Mooncake;
                break;
            case 7:
                rewardQuantity = 1;
                itemReward = ItemType.Steamed_Crab;
                break;
        }

        // Smart.Format fills the named placeholders {quantity} and {itemNameAndIcon} from this
        // anonymous object.
        var gotStr = new { quantity = lanternsRequired, itemNameAndIcon = Item.GetNameAndSprite(ItemType.Sky_Lantern) };
        popupScript.title = Smart.Format(LoadMessageStrings.GetKey("Release {quantity} {itemNameAndIcon}"), gotStr);

        // An item reward takes precedence over the recipe and special bodies; for index 5 the body
        // reads as 15 mooncakes with the item's name and icon.
        if (rewardQuantity > 0 && itemReward != ItemType.NONE)
        {
            var itemRewardStr = new { quantity = rewardQuantity, itemNameAndIcon = Item.GetNameAndSprite(itemReward) };
            popupScript.body = Smart.Format(LoadMessageStrings.GetKey("{quantity} {itemNameAndIcon}"), itemRewardStr);
        }
        else if (unlocksSkyLanternRecipe)
        {
            // The recipe text names the unlocked building, looked up by its numeric building id.
            var itemRewardStrAndBuidingReward = new { itemNameAndIcon = Item.GetNameAndSprite(ItemType.Sky_Lantern), buildingName = LoadBuildingStrings.GetBuildingName(34) };
            popupScript.body = Smart.Format(LoadMessageStrings.GetKey("MooncakeReward_Recipe"), itemRewardStrAndBuidingReward);
        }

        else if (unlocksMooncakeRecipe)
        {
            var itemRewardStrAndBuidingReward = new { itemNameAndIcon = Item.GetNameAndSprite(ItemType.Mooncake), buildingName = LoadBuildingStrings.GetBuildingName(14) };
            popupScript.body = Smart.Format(LoadMessageStrings.GetKey("MooncakeReward_Recipe"), itemRewardStrAndBuidingReward);
        }
        else if (index == MoonCakeReward_LessIngredients_Index)
        {
            popupScript.body = LoadMessageStrings.GetKey("MooncakeReward_LessIngredients");
        }
        else if (index == MoonCakeReward_ExtraMooncake_Index)
        {
            popupScript.body = LoadMessageStrings.GetKey("MooncakeReward_ExtraMooncake");
        }
        else if(index == 8)
        {
            popupScript.body = $"<color=yellow>{LoadBuildingStrings.GetBuildingName(183)}</color>\n{LoadBuildingStrings.GetBuildingDescription(183)}";
        }
        else if(index == 9)
        {
            popupScript.body = LoadMessageStrings.GetKey("MooncakeReward_MoonBunnySettler");
        }

        UpdateTickAndExclamationMarkVisibility();
    }

    public void UpdateTickAndExclamationMarkVisibility()
    {
        // The exclamation mark shows when the tier is unclaimed and lanternsReleased is at least
        // lanternsRequired; with 15 required, 15 released shows it and 14 does not.
        exclamationMark.SetActive(!Game.current.skylanternRewardsClaimed[index] && !(Game.current.lanternsReleased < lanternsRequired));
        tick.SetActive(Game.current.skylanternRewardsClaimed[index]);

        // The greyscale material is applied only when the tier is claimed and is not reverted
        // here.
        if(Game.current.skylanternRewardsClaimed[index])
        {
            rewardIcon.material = uiGreyscaleMaterial;
            button.image.material = uiGreyscaleMaterial;
        }
    }
}
