using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lets the player turn walking on or off once their furthest distance reaches 100 m. Each frame it
/// updates the button's visibility, sprite and tooltip from Game.current. The toggle itself only
/// flips Game.current.isWalking.
/// </summary>
public class ToggleWalkButton : MonoBehaviour {
    int distanceToUnlockFeature = 100;
    public Button button;
    public PopupScript popupScript;
    public Image[] images;

    /// <summary>
    /// Checked against the best distance ever reached, so the feature stays unlocked once it has
    /// been earned.
    /// </summary>
    bool hasUnlockedToggle => Game.current.furthestDistance >= distanceToUnlockFeature;
    // Start is called before the first frame update
    void Start(){
        button.onClick.AddListener(ClickedBtn);
    }

    void ClickedBtn() {
        if (!hasUnlockedToggle) {
            return;
        }

        Game.current.isWalking = !Game.current.isWalking;
    }
    // Update is called once per frame
    void Update(){
        foreach (var img in images) {
            // The images appear from just past 50 m, before the toggle unlocks. At 75 m the button
            // is visible but grey.
            img.enabled = Game.current.furthestDistance > 50;
        }

        if (hasUnlockedToggle) {
            // Blue means walking and red means stopped; grey, below, means locked.
            button.image.sprite = Game.current.isWalking ? SpriteCache.instance.button_blue : SpriteCache.instance.button_red;

            popupScript.title = LoadMessageStrings.GetKey("Toggle walking");
            if (!Game.current.isWalking) {
                // The tooltip body is only shown while the player is not walking; it is filled
                // with the Darkness and Skill Point item sprites.
                popupScript.body = string.Format(LoadMessageStrings.GetKey("ToggleWalkingBtnTooltip"), Item.GetSprite(ItemType.Darkness), Item.GetSprite(ItemType.Skill_Point));
            }
            else {
                popupScript.body = "";
            }
        }
        else {
            button.image.sprite = SpriteCache.instance.button_grey;

            popupScript.body = string.Format(LoadMessageStrings.GetKey("Reach {0}m to unlock"), distanceToUnlockFeature);
        }
    }
}
