/*
 * Shows the bird living in the selected building and lets the player follow it. Start hooks
 * UpdateUI to the info panel's open event and runs it once for the current building. UpdateUI
 * hides the button when the building has no parrot house and otherwise fills icons from the first
 * parrot. A click selects that parrot and makes the camera follow it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FollowBirdButton : MonoBehaviour
{
    public InfoPanel infoPanel;
    public Button button;
    public Image birdIcon;
    public Image leftMouseBtn;
    public Image[] traitIcons;

    void Reset()
    {
        button = GetComponent<Button>();
        infoPanel = GetComponentInParent<InfoPanel>();
    }

    void Start()
    {
        // The handler lives on the panel, so later opens still reach UpdateUI after it has hidden
        // this object.
        infoPanel.onOpen += UpdateUI;
        button.onClick.AddListener(ClickedBtn);

        UpdateUI(this.infoPanel.building);
    }

    void ClickedBtn()
    {
        if (this.infoPanel.building.parrotHouse.parrots.Count > 0)
        {
            Toolbox.instance.characterManager.SelectParrot(this.infoPanel.building.parrotHouse.parrots[0]);
            this.infoPanel.building.parrotHouse.parrots[0].character.FollowThisCharacterWithoutZoomIn();
            // The mouse hint is switched off once the player has used the button.
            this.leftMouseBtn.gameObject.SetActive(false);
        }
    }

    void UpdateUI(BuildingScript building)
    {
        this.gameObject.SetActive(building.parrotHouse != null);

        if(building.parrotHouse == null)
        {
            return;
        }

        if (building.parrotHouse.parrots.Count > 0)
        {
            Parrot parrot = building.parrotHouse.parrots[0];
            birdIcon.sprite = SpriteCache.instance.GetComponent<GetSettlerIcon>().GetCharacterIcon(parrot.character);

            for (int i = 0; i < traitIcons.Length; i++)
            {
                // Icon slot i shows the trait with the same index. A bird with 2 traits and 3
                // slots shows icons 0 and 1 and hides icon 2.
                if(parrot.character.canLearnNewTraitsAndLevelThemUp && parrot.character.traitEffects.traits.Count > i)
                {
                    this.traitIcons[i].sprite = parrot.character.traitEffects.traits[i].icon;
                    this.traitIcons[i].gameObject.SetActive(true);
                }
                else
                {
                    this.traitIcons[i].gameObject.SetActive(false);
                }
            }

            this.birdIcon.gameObject.SetActive(true);
            this.leftMouseBtn.enabled = true;
        }
        else
        {
            this.birdIcon.gameObject.SetActive(false);
            this.leftMouseBtn.enabled = false;

            for (int i = 0; i < traitIcons.Length; i++)
            {
                this.traitIcons[i].gameObject.SetActive(false);
            }
        }    
    }
}
