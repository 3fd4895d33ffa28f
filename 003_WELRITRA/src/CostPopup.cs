/*
 * Singleton that lazily instantiates a cost popup and fills it with the item costs for an air
 * engine, bird nest, boathouse or rocket build. OpenPopup creates or re-shows the popup, picks the
 * title, body and costs, clears old button listeners and wires the matching TryToBuild method. It
 * then grows the reused CostPanel list to fit and toggles panels before forcing a layout rebuild.
 * Each TryToBuild method gates its effect on CheckIfEnoughItems; the air engine path also plays a
 * camera and animation sequence on the FakeAirEngine before handing over to the real engine.
 */
using System.Collections;
using System.Collections.Generic;
using NaughtyAttributes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CostPopup : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last CostPopup to wake becomes the instance.
    /// </summary>
    public static CostPopup instance;

    public CostPopupPrefab prefab;
    [Header("Assigned at runtime")]
    public CostPopupPrefab popup;
    /// <summary>
    /// Costs of the popup opened most recently. The TryToBuild methods check this array, so it has
    /// to match the type that was opened.
    /// </summary>
    public CostData[] costs;
    public List<CostPanel> costPanels = new List<CostPanel>();
    FakeAirEngine fakeAirEngine;

    /// <summary>
    /// When set, Awake opens the air engine popup, adds its costs to the inventory and attempts the
    /// build half a second later.
    /// </summary>
    public bool autoLaunchInAwake;

    /// <summary>
    /// These forward to the instantiated popup, so they only work after OpenPopup has created it.
    /// </summary>
    public TextMeshProUGUI titleText => popup.titleText;
    public TextMeshProUGUI bodyText => popup.bodyText;
    public TextMeshProUGUI btnText => popup.btnText;
    public Transform costPanelsGroup => popup.costPanelsGroup;
    public Button buildButton => popup.buildButton;

    private void Awake()
    {
        instance = this;
        fakeAirEngine = FindObjectOfType<FakeAirEngine>();

        if (autoLaunchInAwake)
        {
            CheatOpenAirEnginePopup();
        }
    }

    [Button]
    void CheatOpenAirEnginePopup()
    {
        // Clears the built flag so the engine can be built again. It then grants the costs field
        // exactly as OpenPopup set it, which is the fixed list when the astro island flag is on.
        Game.current.hasBuiltAirengine = false;
        OpenPopup(CostPopupType.AirEngine, BuildingManager.instance.GetBuildingData(BuildingType.Air_Engine).finalItemCosts);

        foreach (CostData c in costs)
        {
            Inventory.instance.AddItem(c.itemData.itemType, c.cost, true);
        }

        Invoke(nameof(TryToBuildEngine), 0.5f);
    }

    public void OpenPopup(CostPopupType costPopupType, CostData[] _costs = null)
    {
        if (popup == null)
        {
            // Created once. costPanels is seeded from the prefab's own panels, including inactive
            // ones, and its first entry serves as the template for extra panels.
            popup = Instantiate(prefab, transform);
            costPanels = new List<CostPanel>(popup.GetComponentsInChildren<CostPanel>(true));
            popup.closeButton.onClick.AddListener(Close);
        }
        else
        {
            popup.SetActive(true);
        }

        costs = _costs;
        // Cleared on every open so that reopening with another type does not keep the previous
        // build action on the button.
        buildButton.onClick.RemoveAllListeners();

        if (costPopupType == CostPopupType.AirEngine)
        {
            titleText.text = LoadMessageStrings.GetKey("RebuildAirEngineCostPopupTitle");
            bodyText.text = LoadMessageStrings.GetKey("RebuildAirEngineCostPopupBody");
            btnText.text = LoadGeneralStrings.GetKey("Build");
            buildButton.onClick.AddListener(TryToBuildEngine);

            // With this flag, the passed-in final item costs are replaced by a fixed list.
            if (Main.instance.gameData.hasAstroIsland)
            {
                costs = new CostData[]
                {
                    new CostData(ItemType.Stone, 100, 100),
                    new CostData(ItemType.IronBar, 80, 100),
                    new CostData(ItemType.Gold, 10, 100),
                    new CostData(ItemType.Diamond, 5, 100),
                    new CostData(ItemType.Battery, 5, 100)
                };
            }
        }
        else if (costPopupType == CostPopupType.BirdNest)
        {
            titleText.text = LoadMessageStrings.GetKey("RebuildBirdNestPopupTitle");
            bodyText.text = LoadMessageStrings.GetKey("RebuildBirdNestPopupBody");
            btnText.text = LoadGeneralStrings.GetKey("Build");
            // Bird nest, boathouse and rocket ignore the _costs argument and always use their own
            // lists.
            costs = new CostData[]
            {
                new CostData(ItemType.Wood, 50, 100),
                new CostData(ItemType.Leaves, 20, 100),
                new CostData(ItemType.Feather, 20, 100),
                new CostData(ItemType.Rope, 20, 100),
                new CostData(ItemType.Twig, 10, 100)
            };
            buildButton.onClick.AddListener(TryToBuildNest);
        }
        else if (costPopupType == CostPopupType.Boathouse)
        {
            titleText.text = LoadDialogStrings.GetKey("dialog210_msg");
            bodyText.text = "";
            btnText.text = LoadGeneralStrings.GetKey("Repair");
            costs = new CostData[]
            {
                new CostData(ItemType.Wood, 100, 100),
                new CostData(ItemType.Scrap, 20, 100)
            };
            buildButton.onClick.AddListener(TryToBuildBoathouse);
        }
        else if (costPopupType == CostPopupType.Rocket)
        {
            titleText.text = "";
            bodyText.text = "";
            btnText.text = LoadGeneralStrings.GetKey("Build");
            List<CostData> rocketCosts = new List<CostData>()
            {
                new CostData(ItemType.Scrap, 50, 100),
                new CostData(ItemType.Fuel, 20, 100),
                new CostData(ItemType.Wire, 20, 100),
                new CostData(ItemType.CircuitBoard, 20, 100),
                new CostData(ItemType.Titanium, 10, 100),
                new CostData(ItemType.Plutonium, 10, 100),
                new CostData(ItemType.Gear, 10, 100),
                new CostData(ItemType.Computer, 5, 100),
                new CostData(ItemType.Antenna, 5, 100),
                new CostData(ItemType.RocketNose, 1, 100)
            };
            if (Main.instance.gameData.hasWizardIsland)
            {
                rocketCosts.Add(new CostData(ItemType.MagicCrystal, 10, 100));
            }
            // Coffee goes on after the optional crystal. With the wizard island the rocket lists
            // 12 costs; without it, 11.
            rocketCosts.Add(new CostData(ItemType.Coffee, 10, 100));
            costs = rocketCosts.ToArray();
            buildButton.onClick.AddListener(TryToBuildRocket);
        }
        else
        {
            // Unhandled types keep the _costs argument, and their build button has no listener.
            titleText.text = "Error";
            bodyText.text = costPopupType.ToString() + " popupType not handled.";
            PopupBox.instance.OpenPopup("Error opening popup properly, sorry! Please send this to me on Discord\n" + costPopupType.ToString(), "Error in CostPopup.cs", "Okay", "", "", 1f, null, null);
            Debug.LogError(costPopupType.ToString() + " is not handled in CostPopup.cs! Clicking the Build button will do NOTHING.");
        }

        // Grows the panel list by cloning the first panel. For example, 5 panels and 12 rocket
        // costs add 7 clones. The list never shrinks; surplus panels are hidden in the loop below.
        for (int i = costPanels.Count; i < costs.Length; i++)
        {
            costPanels.Add(Instantiate(costPanels[0], costPanelsGroup));
        }

        for (int i = 0; i < costPanels.Count; i++)
        {
            if (i < costs.Length)
            {
                costPanels[i].gameObject.SetActive(true);
                costPanels[i].SetCost(costs[i]);
            }
            else
            {
                costPanels[i].gameObject.SetActive(false);
            }
        }

        // Rebuilds at once so the grid sizes itself to the newly activated panels in this same
        // frame.
        UpdateLayout();
    }

    void TryToBuildEngine()
    {
        // Looked up again because none may have existed at Awake, or the cached one may have
        // destroyed itself, which Unity reports as null.
        if (fakeAirEngine == null)
            fakeAirEngine = FindObjectOfType<FakeAirEngine>();

        if (fakeAirEngine == null)
        {
            MessageScript.instance.DisplayMessageWithKey("You must be on land to build.", "", "", 2f);
            return;
        }

        // At night, where the air engine is available, the build is refused with a dialog before
        // the item check runs.
        if (!Toolbox.instance.sun.isDay && Air.CanBuildAndSeeAirEngine)
        {
            Dialog.instance.Display(80);
            return;
        }

        // The build and close happen only when the check passes; otherwise the popup stays open.
        if (Inventory.instance.CheckIfEnoughItems(costs, true))
        {
            // Without air engine access, meeting the cost shows the ending sequence instead of
            // building.
            if (Air.CanBuildAndSeeAirEngine)
                Build();
            else
                ShowFreeVersionEnding();

            Close();
        }
    }

    void TryToBuildNest()
    {
        // The && short-circuits, so once the nest is built the inventory is not checked at all.
        // The popup closes in every case.
        if (!Game.current.hasBuiltBirdNest && Inventory.instance.CheckIfEnoughItems(costs, true))
        {
            Toolbox.instance.storyObjects.giantBirdNest.FixBirdNestForFirstTimeOnAllPlayers();
        }
        Close();
    }

    void TryToBuildBoathouse()
    {
        // Unlike the other attempts, this one does not close the popup; success only starts dialog
        // 211.
        if (!Game.current.hasBuiltBoathouse && Inventory.instance.CheckIfEnoughItems(costs, true))
        {
            Dialog.displayDialog(211);
        }
    }

    void TryToBuildRocket()
    {
        if (Inventory.instance.CheckIfEnoughItems(costs, true))
        {
            // The fuel flag is set even when no RocketPanel is found to launch.
            Game.current.hasInsertedRocketFuel = true;
            RocketPanel rocketPanel = FindObjectOfType<RocketPanel>();
            if (rocketPanel)
                rocketPanel.Launch();
        }
        Close();
    }

    public void Close()
    {
        if (popup != null)
            popup.SetActive(false);
    }

    [Button]
    void ShowFreeVersionEnding()
    {
        Toolbox.instance.endCinematic.open();
        Dialog.instance.Display(16);
        Toolbox.instance.canvas.enabled = false;
    }

    /// <summary>
    /// Hides the real engine, switches to a fixed camera and fades the music before the coroutine
    /// plays the build animation.
    /// </summary>
    void Build()
    {
        Air.instance.Hide();
        Toolbox.instance.setCamera(14, true, false);
        MusicPlayer.instance.fadeOutToSilence();
        fakeAirEngine.Activate();
        StartCoroutine(ExitCameraCR());
    }

    /// <summary>
    /// Waits 2 s, starts the animation, then waits animationDuration (9 s by default). After that
    /// it moves the real engine to the fake's position, shows it and teleports the player there.
    /// Finally fake.Deactivate marks the engine built and removes the fake.
    /// </summary>
    IEnumerator ExitCameraCR()
    {
        yield return new WaitForSeconds(2f);
        fakeAirEngine.PlayAnimationsAndAudio();
        yield return new WaitForSeconds(fakeAirEngine.animationDuration);

        Toolbox.instance.resetCamera();
        Air.instance.MoveAirEngineTo(fakeAirEngine.transform.position, false);
        Air.instance.Show();
        Air.instance.TeleportToAirEngine();
        fakeAirEngine.Deactivate();
    }

    void UpdateLayout()
    {
        // Uses the popup's grid RectTransform, so it needs the popup to exist.
        LayoutRebuilder.ForceRebuildLayoutImmediate(popup.rectTransformWithGridLayoutGroup);
    }
}

/// <summary>
/// Holds one popup instance's UI references; CostPopup reaches the popup's parts only through these
/// fields.
/// </summary>
[System.Serializable]
public class CostPopupPrefab : MonoBehaviour
{
    public Transform costPanelsGroup;
    public Button buildButton;
    public Button closeButton;
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI bodyText;
    public TextMeshProUGUI btnText;

    public RectTransform rectTransformWithGridLayoutGroup;

    public void SetActive(bool activeSelf)
    {
        gameObject.SetActive(activeSelf);
    }
}
