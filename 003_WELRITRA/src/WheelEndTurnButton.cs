/*
 * Handles the two ship-wheel buttons, selected by buttonId. Button 0 opens the destination map
 * during an expedition, or reports why it cannot. In the boathouse scene with dialogs skipped, it
 * first sails out. Button 1 toggles the rogue boat's engines during an expedition. Outside these
 * states, both show dialogs.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;

public class WheelEndTurnButton : MonoBehaviour
{
    public int buttonId;
    public Button button;

    void Reset()
    {
        button = GetComponent<Button>();
    }

    void Start()
    {
        button.onClick.AddListener(ClickedBtn);
    }

    void Update()
    {
        // Every instance with an enabled Update responds to this key and runs its own action,
        // unless an input field is being typed in.
        if (Input.GetKeyDown(SaveLoad.shortcutKeys.interact2Key) && !InputFieldManager.instance.isTypingInInputField)
        {
            ClickedBtn();
        }
    }

    void ClickedBtn()
    {
        // Dock or start encounter
        if (buttonId == 0)
        {
            if (Scenes.isBoathouseScene)
            {
                // With dialogs skipped and no expedition running, the press sails out directly,
                // using the local player's actor number.
                if (Boathouse.instance.skipDialogs && !Boathouse.instance.isRoguelikeOrFishingExpedition)
                {
                    Boathouse.instance.SailOutToSeaAndBeginRoguelikeRpc(PhotonNetwork.LocalPlayer.ActorNumber);
                }

                if (Boathouse.instance.isRoguelikeOrFishingExpedition)
                {
                    if (!Boathouse.instance.rogueBoat.isEncounterOngoing)
                    {
                        Boathouse.instance.uiManager.rogueMapUiContainer.Open();
                    }
                    else
                    {
                        if (Boathouse.instance.rogueBoat.currentEncounter.allowEncounterToBeSkipped)
                            Dialog.instance.Display(208);
                        else
                            MessageScript.instance.displayMessage("Clear the current encounter first!", 2, false, "");
                    }
                }
                else
                {
                    Dialog.displayDialog(182);
                }
            }
            else
            {
                Dialog.displayDialog(300);
            }
        }
        // Toggle engines
        else if (buttonId == 1)
        {
            if (Boathouse.instance.isRoguelikeOrFishingExpedition)
            {
                Boathouse.instance.rogueBoat.SetEnginesIsOn(!Boathouse.instance.rogueBoat.isEnginesOn);
            }
            else
            {
                Dialog.displayDialog(196);
            }
        }
    }
}
