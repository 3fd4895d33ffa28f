/*
 * Opens character editing for the player: it closes the menu panel, creates the accessory
 * selection under the UI canvas on first use and reuses it afterwards, and opens its character
 * selection with only the player's own skin and accessory manager. It then subscribes each
 * Player_Statue building's UpdateStatueVisuals to the confirm event, so those statues redraw with
 * the new look.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditCharacterButton : MonoBehaviour
{
    public AccessorySelection prefab;
    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(ClickedBtn);
    }

    private void ClickedBtn()
    {
        Toolbox.instance.menuPanelContainer.Close();

        if (Toolbox.instance.accessorySelection == null) {
            Toolbox.instance.accessorySelection = Instantiate(prefab, UIManager.instance.canvas.transform);
        }
        Toolbox.instance.accessorySelection.characterSelection.Open();
        Toolbox.instance.accessorySelection.characterSelection.playerSkins = new PlayerSkin[] { Toolbox.instance.player.character.playerSkin };
        Toolbox.instance.accessorySelection.players = new AccessoryManager[] { Toolbox.instance.player.character.accessoryManager };
        // Whenever the player changes their identity, update the statues they have made.
        foreach (BuildingScript building in BuildingManager.instance.buildings) {
            if (building.data.buildingType == BuildingType.Player_Statue) {                
                Toolbox.instance.accessorySelection.characterSelection.onChangedCharacterConfirmed += new CharacterSelection.OnChangedCharacterConfirmed(building.GetComponent<PlayerStatue>().UpdateStatueVisuals);
            }
        }        
    }
}
