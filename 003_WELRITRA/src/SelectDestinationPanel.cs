/*
 * Shows or hides the "select destination" speech bubble above the ship wheel and sets its text.
 * Setup is lazy: the first call to UpdateTextAndActiveSelf fetches the rogue boat and anchors the
 * bubble to the wheel's transform. Later calls only recompute visibility and text.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Localization;

public class SelectDestinationPanel : MonoBehaviour
{
    public bool canChooseDestination = true;
    public SetWorldToScreenPosition setWorldToScreenPosition;
    public TMP_Text text;
    public GameObject selectDestinationBubbleContainer;
    public LocalizedString selectDestinationStringReference;
    public LocalizedString continueStringReference;

    private RogueBoat rb;

    void ManualStart()
    {
        rb = Boathouse.instance.rogueBoat;
        setWorldToScreenPosition.worldObject = Boathouse.instance.rogueBoat.shipWheel.transform;
    }

    bool initialized;

    public void UpdateTextAndActiveSelf()
    {
        if (!initialized)
        {
            ManualStart();
            initialized = true;
        }

        // Visible only with no encounter, no trip in progress, fewer than 5 encounters beaten and
        // no fishing expedition.
        selectDestinationBubbleContainer.gameObject.SetActive(!rb.isEncounterOngoing && !rb.isTravellingToDestination && Game.current.encountersBeaten < 5 && !Boathouse.instance.isOnFishingExpedition);

        // For a skippable encounter, the bubble is hidden and the text is left unchanged.
        if (rb.isEncounterOngoing && rb.currentEncounter.allowEncounterToBeSkipped)
        {
            selectDestinationBubbleContainer.gameObject.SetActive(false);
            return;
        }

        if (canChooseDestination)
        {
            text.text = selectDestinationStringReference.GetLocalizedString();
        }
        else
        {
            text.text = continueStringReference.GetLocalizedString();
        }

    }
}
