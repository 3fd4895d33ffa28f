/*
 * Drives the expedition map panel, where the player picks the next destination for the boat. Awake
 * wires each RogueMapButton to this panel with its index and encounter type, and registers itself
 * on the Boathouse. OnEnable places the boat icon on the saved destination, recomputes every
 * button's travel cost and zooms the camera out; OnDisable restores the zoom. A click on a button
 * runs ClickedRogueMapBtn, which checks the guards, pays or uses a free warp, and starts travel
 * locally or through an RPC. It then moves currentBtn and fades the panel out, while
 * isBoatIconMovingToNewLocation blocks further clicks and the back button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Localization;
using TMPro;
using System.Collections;

public class RogueMapUI : UIPanel
{
    public CanvasGroup canvasGroup;
    public Button backBtn;
    public Transform boatIcon;
    public Transform mapButtonGroup;

    [Header("Texts")]
    public LocalizedString costTextStringReference;
    public TMP_Text costText;
    public TMP_Text fuelText;
    public TMP_Text foodText;

    [Header("Panels")]
    public Image fuelPanel;
    public Image foodPanel;
    public Image fuelWarningIcon;
    public Image foodWarningIcon;
    private Color originalPanelBgColor;

    /// <summary>
    /// Update scales this by 0.01, so the lerp factor per frame is 0.5 * deltaTime.
    /// </summary>
    private float boatIconMoveSpeed = 50;
    /// <summary>
    /// Added to a button's position so the icon sits beside the marker rather than on top of it.
    /// </summary>
    public Vector3 boatPositionOffset = new Vector3(60, 30, 0);
    /// <summary>
    /// True from a successful destination click until the fade-out coroutine closes the panel.
    /// While it is true, button clicks and the back button do nothing.
    /// </summary>
    private bool isBoatIconMovingToNewLocation;
    private RogueMapButton[] rogueMapBtns;
    /// <summary>
    /// Camera distance captured in OnEnable and restored in OnDisable.
    /// </summary>
    private float originalZoomDistance;
    private RogueMap rm;

    public RogueMapButton currentBtn { get; private set; }
    /// <summary>
    /// Set only after the player accepts spending a warp. The next ClickedRogueMapBtn skips the
    /// item check and then clears the flag.
    /// </summary>
    public bool isNextTravelFree;
    /// <summary>
    /// Cleared once the player accepts the return-to-Safehaven popup, so the popup is not shown
    /// again for this component.
    /// </summary>
    public bool showConfirmationPopupBeforeReturningToSafehaven = true;

    void Awake()
    {
        // Doing this instead of using Start, so that it is initialized before RogueMap.Awake
        onOpen += () =>
        {
            StartCoroutine(FadeInCR());
        };

        costText.text = "";
        // Button order in the hierarchy defines each button's array index, which is saved as
        // currentMapDestinationBtnArrayIndex. Index 0 is treated as Safehaven in
        // ClickedRogueMapBtn.
        rogueMapBtns = mapButtonGroup.GetComponentsInChildren<RogueMapButton>();

        Boathouse.instance.rogueMapUI = this;
        rm = Boathouse.instance.rogueMap;

        originalPanelBgColor = fuelPanel.color;
        backBtn.onClick.AddListener(ClickedBackBtn);

        for (int i = 0; i < rogueMapBtns.Length; i++)
        {
            rogueMapBtns[i].ManualStart(this, i);
            // Buttons and rogueMap.encounters are matched by position, so the encounters array
            // needs at least as many entries as there are buttons.
            rogueMapBtns[i].SetEncounterType(Boathouse.instance.rogueMap.encounters[i]);
        }

        fuelPanel.GetComponent<PopupScript>().SetItemData(Inventory.instance.getItemData(ItemType.Fuel));
        foodPanel.GetComponent<PopupScript>().SetItemData(Inventory.instance.getItemData(Boathouse.instance.rogueMap.foodItemType));
    }

    void OnEnable()
    {
        // Restores the boat's location from the save. The icon is snapped there so it does not
        // lerp in from its last position.
        currentBtn = rogueMapBtns[Game.current.currentMapDestinationBtnArrayIndex];
        boatIcon.position = currentBtn.transform.position + boatPositionOffset;

        // Costs are recalculated for every button before canAffordToTravelHere is read below.
        foreach (var btn in rogueMapBtns)
        {
            btn.CalculateTravelCosts();
        }

        originalZoomDistance = Boathouse.instance.mouseOrbitImproved.distance;
        // Clamping to distanceMax means OnDisable never restores a zoom beyond the orbit's limit.
        if (originalZoomDistance > Boathouse.instance.mouseOrbitImproved.distanceMax)
        {
            originalZoomDistance = Boathouse.instance.mouseOrbitImproved.distanceMax;
        }

        Boathouse.instance.mouseOrbitImproved.SetZoomDistance(200, 2);

        // Check if player has enough to travel anywhere
        bool noOptionsAvailable = true;
        foreach (var _btn in rogueMapBtns)
        {
            if (_btn.canAffordToTravelHere)
            {
                noOptionsAvailable = false;
                break;
            }
        }

        // The popup appears only in roguelike mode, when no destination is affordable and no warps
        // are left. With warps remaining, ClickedRogueMapBtn offers one instead.
        if (noOptionsAvailable && Boathouse.instance.isRoguelike &&  Game.current.warpsLeft == 0)
        {
            PopupBox.instance.OpenPopup("You ran out of fuel/food to travel. You can only return to Safehaven.\n\nTip: Upgrade your boathouse with better engines to use less fuel. Permanent farm upgrades from safehaven merchants also allow you to grow more food in expeditions.", "Out of options", "End expedition", "Stay awhile more", "", 1, () =>
            {
                Boathouse.instance.rogueBoat.EndExpedition(ExpeditionEndResultHandler.Condition.FullyCancelled);
            });
        }

        UpdateFuelAndFoodCountTexts();
    }

    /// <summary>
    /// Both panels are hidden when travel is free. Otherwise each panel turns dark red and shows
    /// its warning icon when the stock is at most four trips' worth at the current destination's
    /// cost. For example, fuelCost 3 warns at 12 fuel or fewer.
    /// </summary>
    void UpdateFuelAndFoodCountTexts()
    {
        if (Boathouse.instance.noTravelCost)
        {
            foodPanel.gameObject.SetActive(false);
            fuelPanel.gameObject.SetActive(false);
            return;
        }

        foodPanel.gameObject.SetActive(true);
        fuelPanel.gameObject.SetActive(true);

        int fuelCount = Inventory.instance.getItemCount(ItemType.Fuel);
        int foodCount = Inventory.instance.getItemCount(Boathouse.instance.rogueMap.foodItemType);

        fuelText.text = fuelCount.ToString();
        foodText.text = foodCount.ToString();

        fuelWarningIcon.gameObject.SetActive(fuelCount <= currentBtn.fuelCost * 4);
        foodWarningIcon.gameObject.SetActive(foodCount <= currentBtn.foodCost * 4);

        fuelPanel.color = fuelWarningIcon.gameObject.activeSelf ? new Color(0.4f, 0, 0, originalPanelBgColor.a) : originalPanelBgColor;
        foodPanel.color = foodWarningIcon.gameObject.activeSelf ? new Color(0.4f, 0, 0, originalPanelBgColor.a) : originalPanelBgColor;
    }

    void OnDisable()
    {
        Boathouse.instance.mouseOrbitImproved.SetZoomDistance(originalZoomDistance, 2);
    }

    void ClickedBackBtn()
    {
        if (!isBoatIconMovingToNewLocation)
        {
            Close();
        }
    }

    /// <summary>
    /// Alpha rises by deltaTime each frame, so the fade-in takes about one second regardless of
    /// frame rate.
    /// </summary>
    IEnumerator FadeInCR()
    {
        canvasGroup.alpha = 0;
        while (canvasGroup.alpha < 1)
        {
            canvasGroup.alpha += Time.deltaTime;
            yield return null;
        }
    }

    void Update()
    {
        // Easing toward the target by a fraction each frame gives a slowing approach. At 60 fps
        // the icon covers about 0.8% of the remaining distance per frame.
        boatIcon.position = Vector3.Lerp(boatIcon.position, currentBtn.transform.position + boatPositionOffset, boatIconMoveSpeed * 0.01f * Time.deltaTime);
    }

    /// <summary>
    /// Builds the hover tooltip from a localized Smart.Format template filled from DestinationData.
    /// </summary>
    public void OnPointerEnterButton(RogueMapButton btn)
    {
        if (Boathouse.instance.noTravelCost)
        {
            costText.text = "";
            return;
        }
        
        // Danger chance of 40 or more is orange and 20 to 39 is yellow. For example, 25 gives
        // yellow and 10 gives white.
        string color = btn.dangerChance >= 40 ? "orange" : btn.dangerChance >= 20 ? "yellow" : "white";

        var destinationData = new DestinationData
        {
            fuelCost = btn.fuelCost.ToString() + Item.GetSprite(ItemType.Fuel),
            foodCost = btn.foodCost == 0 ? "" : btn.foodCost.ToString() + Item.GetSprite(Boathouse.instance.rogueMap.foodItemType),
            waterCost = btn.waterCost == 0 ? "" : btn.waterCost.ToString() + Item.GetSprite(ItemType.DrinkingWater),
            dangerChance = btn.dangerChance,
            color = color
        };

        string text = costTextStringReference.GetLocalizedString();
        if (Application.isEditor)
        {
            text += "\nEncounterType:" + btn.encounterType.ToString();
        }

        costText.text = UnityEngine.Localization.SmartFormat.Smart.Format(text, destinationData);
    }

    public void OnPointerExitButton()
    {
        costText.text = "";
    }

    /// <summary>
    /// Holds the fields that the localized cost template references by name.
    /// </summary>
    private class DestinationData
    {
        public string fuelCost;
        public string foodCost;
        public string waterCost;
        public int dangerChance;
        public string color;
    }

    /// <summary>
    /// The guards run in order: mid-animation, already travelling, same spot, out of reach, and the
    /// Safehaven confirmation. Only after all of them does the cost check run.
    /// </summary>
    public void ClickedRogueMapBtn(RogueMapButton btn)
    {
        if (isBoatIconMovingToNewLocation)
            return;

        if (Boathouse.instance.rogueBoat.isTravellingToDestination)
            return;

        if (currentBtn == btn)
        {
            MessageScript.instance.DisplayMessageWithKey("You are already here.", "", "", 2);
            return;
        }

        if (!btn.canReachHere && !Boathouse.instance.canTravelAnywhere)
        {
            MessageScript.instance.DisplayMessageWithKey("Too far to reach.", "", "", 2);
            return;
        }

        // The confirmation callback clears the flag and calls this method again. The second pass
        // therefore skips the popup and goes on to the cost check.
        if (btn.arrayIndex == 0 && showConfirmationPopupBeforeReturningToSafehaven)
        {
            PopupBox.instance.OpenPopup(61, null, () =>
            {
                showConfirmationPopupBeforeReturningToSafehaven = false;
                ClickedRogueMapBtn(btn);
            });
            return;
        }

        if (isNextTravelFree || Boathouse.instance.rogueBoat.inventory.CheckIfEnoughItems(btn.travelCosts, true))
        {
            if (!isNextTravelFree)
            {
                // The first travel-cost entry floats above the fuel panel and the second above the
                // food panel.
                if (btn.travelCosts[0].cost > 0) ObjectPool.createTextAtActualPosition($"<size=200%>-{btn.travelCosts[0].cost}{Item.GetSprite(btn.travelCosts[0].itemType)}</size>", fuelPanel.transform.position + new Vector3(0, 40, 0));
                if (btn.travelCosts[1].cost > 0) ObjectPool.createTextAtActualPosition($"<size=200%>-{btn.travelCosts[1].cost}{Item.GetSprite(btn.travelCosts[1].itemType)}</size>", foodPanel.transform.position + new Vector3(0, 40, 0));
                costText.text = "";
            }

            isNextTravelFree = false;
            // Runs after isNextTravelFree is cleared and costs are paid, so the counts and
            // warnings show the new stock.
            UpdateFuelAndFoodCountTexts();

            if (btn.arrayIndex == 0) // Return back to safehaven
            {
                Boathouse.instance.rogueBoat.EndExpedition(ExpeditionEndResultHandler.Condition.Succeeded);
                return;
            }

            if (Game.IsEnglish)
            {
                string destinationName = "";
                switch (btn.encounterType)
                {
                    case EncounterType.Combat: destinationName = "creature's lounge"; break;
                    case EncounterType.Fishing: destinationName = "fishing grounds"; break;
                    case EncounterType.Cooking: destinationName = "middle of nowhere"; break;
                    case EncounterType.Diving: destinationName = "middle of nowhere"; break;
                    case EncounterType.Tourists: destinationName = "an abandoned island"; break;
                    case EncounterType.Treasure: destinationName = "a pile of treasure"; break;
                    default: destinationName = "middle of nowhere"; break;
                }

                if (destinationName != "")
                {
                    var data = new SmartData
                    {
                        playerName = Boathouse.instance.player.character.charName,
                        destinationName = "<color=yellow>" + destinationName + "</color>"
                    };

                    Chat.instance.displayMessage(UnityEngine.Localization.SmartFormat.Smart.Format("{playerName} set a course for {destinationName}.", data));
                }
            }

            // Offline, travel starts directly. Online, the RPC targets all clients, including this
            // one, so every client starts the same destination.
            if (Photon.Pun.PhotonNetwork.OfflineMode)
            {
                Boathouse.instance.rogueBoat.StartTravelling(btn.arrayIndex);
            }
            else
            {
                Boathouse.instance.photonView.RPC("StartTravellingRpc", Photon.Pun.RpcTarget.All, btn.arrayIndex);
            }

            // Set after travel starts. The fade-out coroutine then closes the panel and releases
            // the click lock.
            currentBtn = btn;
            StartCoroutine(ShowBoatMovingOnMapUI_CR());
        }
        else if (Game.current.warpsLeft > 0)
        {
            MessageScript.instance.Close(); // Close the out of fuel/food message
            // Accepting the popup spends one warp, marks the next trip free and calls this method
            // again. The retry then passes the cost check through isNextTravelFree.
            PopupBox.instance.OpenPopup(62, new string[] { Game.current.warpsLeft.ToString() }, () =>
            {
                Game.current.warpsLeft--;
                isNextTravelFree = true;
                ClickedRogueMapBtn(btn);
            });
            // The popup title reuses the text currently held by the message box.
            PopupBox.instance.titleText.text = MessageScript.instance.messageText.text;
        }
    }

    IEnumerator ShowBoatMovingOnMapUI_CR()
    {
        // Wait for a bit while the map icon is being shown
        isBoatIconMovingToNewLocation = true;
        // Shorter pause when dialogs are skipped. The fade-out that follows takes about one
        // second.
        yield return new WaitForSeconds(Boathouse.instance.skipDialogs ? 0.5f : 1);

        // Fade out and close UI
        while (canvasGroup.alpha > 0)
        {
            canvasGroup.alpha -= Time.deltaTime;
            yield return null;
        }
        Close();

        isBoatIconMovingToNewLocation = false;
    }

    public RogueMapButton GetRogueMapButton(int arrayIndex)
    {
        return rogueMapBtns[arrayIndex];
    }

    /// <summary>
    /// Linear search by reference. A button that is not in the array logs an error and returns 0,
    /// which is the Safehaven index.
    /// </summary>
    public int GetRogueMapButtonArrayIndex(RogueMapButton btn)
    {
        for (int i = 0; i < rogueMapBtns.Length; i++)
        {
            if (rogueMapBtns[i] == btn)
            {
                return i;
            }
        }
        Debug.LogError(btn.name + " was not added to array. Are you calling this before RogueMap has a chance to Awake?");
        return 0;
    }
}
