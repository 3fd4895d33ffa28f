/*
 * Drives the airship's UI: a weight popup shown while the engine building is selected, world-space
 * low-power and overweight warnings, island selection, and plus/minus buttons that forward plane
 * requests to the plane manager. Air calls UpdateWeightBarAndUI after each recalculation, and that
 * method reads the values Air has just written. Start relies on Air.instance, which Air's Awake
 * sets before any Start runs.
 */
using NaughtyAttributes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AirUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so Air.Start can read it.
    /// </summary>
    public static AirUI instance;

    [Header("Auto assigned at runtime")]
    public Island selectedIsland;
    public FlyButton flyButton;

    [Header("Optional")]
    [Tooltip("The object to show when the mouse hovers over the island")]
    public GameObject islandHoverPanel;
    public GameObject selectUpgradePanel;
    [Tooltip("The object to show when the mouse clicks the island")]
    public IslandSelectedPanel islandSelectedPanel;
    public Button plusBtn, minusBtn;

    [Header("Air Engine World Warnings")]
    public SetWorldToScreenPosition lowPowerWarning;
    public SetWorldToScreenPosition overweightWarning;
    public TMP_Text heightText;

    [Header("Weight UI")]
    public GameObject weightPopup;
    public GameObject overweightWarningInfoPanel;
    public GameObject noPowerInfoPanel;
    public BarScript weightBar;
    public TextMeshProUGUI speedBreakdownText;

    private Air air;
    private bool hasInitializedUpgradePanel;

    void Awake()
    {
        instance = this;

        // Both buttons act on whatever selectedIsland holds at click time.
        plusBtn.onClick.AddListener(AddPlanes);
        minusBtn.onClick.AddListener(DecreasePlanes);
    }

    [ButtonAttribute]
    private void Test()
    {
        print("Test");
    }

    // Start is called before the first frame update
    void Start()
    {
        air = Air.instance;

        // The weight popup follows the engine building's selection state.
        air.airEngineBuilding.onSelect += delegate ()
        {
            weightPopup.SetActive(true);
        };
        air.airEngineBuilding.onDeselect += delegate ()
        {
            weightPopup.SetActive(false);
        };

        // Reparented under the info panel and shifted left by half its width, e.g. a 400-wide
        // panel puts it at x -200, keeping its y.
        if (Toolbox.instance != null && Toolbox.instance.infoPanel)
        {
            weightPopup.transform.SetParent(Toolbox.instance.infoPanel.transform);
            weightPopup.transform.localPosition = new Vector3(-weightPopup.transform.parent.GetComponent<RectTransform>().sizeDelta.x / 2, weightPopup.transform.localPosition.y, 0);
        }

        // Both warnings track the airship container's world position.
        lowPowerWarning.worldObject = air.airBuildings;
        overweightWarning.worldObject = air.airBuildings;
    }

    private void Update()
    {
        // World warnings need the player in the air; the info panels below show regardless.
        lowPowerWarning.gameObject.SetActive(Toolbox.instance.player.character.isInAir && air.airEngineBuilding.state == BuildingScript.BuildingState.No_Power);
        overweightWarning.gameObject.SetActive(Toolbox.instance.player.character.isInAir && air.speedMultDueToWeight < 1f);

        noPowerInfoPanel.gameObject.SetActive(air.airEngineBuilding.state == BuildingScript.BuildingState.No_Power);
        overweightWarningInfoPanel.gameObject.SetActive(air.speedMultDueToWeight < 1f);

        // The height readout is refreshed only while the overweight panel is visible.
        if (overweightWarningInfoPanel.gameObject.activeSelf)
        {
            heightText.text = air.transform.position.y.ToString("F1") + "m";
        }
    }

    /// <summary>
    /// Runs once. Each child button is matched by the index Toolbox.getIndex returns for its name,
    /// indices 0 to 3 standing for the air, laser, electric and heal turrets, and needs children
    /// named Icon, TitleText and BodyText.
    /// </summary>
    public void InitializeUpgradePanel()
    {
        if (hasInitializedUpgradePanel) return;
        hasInitializedUpgradePanel = true;
        foreach (Button button in selectUpgradePanel.GetComponentsInChildren<Button>())
        {
            BuildingData buildingData = null;
            switch (Toolbox.getIndex(button.name))
            {
                case 0:
                    {
                        buildingData = BuildingManager.instance.GetBuildingData(BuildingType.Air_Turret);
                        break;
                    }
                case 1:
                    {
                        buildingData = BuildingManager.instance.GetBuildingData(BuildingType.Laser_Turret);
                        break;
                    }
                case 2:
                    {
                        buildingData = BuildingManager.instance.GetBuildingData(BuildingType.Electric_Turret);
                        break;
                    }
                case 3:
                    {
                        buildingData = BuildingManager.instance.GetBuildingData(BuildingType.Heal_Turret);
                        break;
                    }
            }
            button.transform.Find("Icon").GetComponent<Image>().sprite = buildingData.icon;
            button.transform.Find("TitleText").GetComponent<TextMeshProUGUI>().text = buildingData.displayName;
            button.transform.Find("BodyText").GetComponent<TextMeshProUGUI>().text = buildingData.displayDesc;
        }
    }

    public void UpdateWeightBarAndUI()
    {
        float weight = air.weight;
        float uplift = air.uplift;
        weightBar.setValues(weight, uplift);

        // Colors by weight factor: red at 0.02 or less, orange below 0.5, yellow below 1, pale
        // blue otherwise.
        if (air.speedMultDueToWeight <= 0.02f)
        {
            weightBar.barImage.color = Color.red;
        }
        else if (air.speedMultDueToWeight < 0.5f)
        {
            weightBar.barImage.color = new Color(1, 0.5f, 0);
        }
        else if (air.speedMultDueToWeight < 1f)
        {
            weightBar.barImage.color = new Color(0.95f, 0.8f, 0);
        }
        else
        {
            weightBar.barImage.color = new Color32(199, 214, 255, 255);
        }

        // Speed as a rounded percent, e.g. 0.187 becomes 19 and shows yellow; the 5 or less check
        // comes second so orange wins.
        float speed = Mathf.RoundToInt(air.totalSpeedMult * 100f);
        string hex = "white";
        if (speed <= 20)
        {
            hex = "yellow";
        }
        if (speed <= 5)
        {
            hex = "orange";
        }
        // The color name is inserted into a rich-text color tag around the percent.
        speedBreakdownText.text = string.Format("Speed: <color={0}>" + speed + "%</color>", hex);
        // Each factor line is added only when it differs from 1, so neutral factors stay hidden.
        if (air.sailSpeedMult != 1f)
        {
            speedBreakdownText.text += "\n(x" + Game.ConvertToString(air.sailSpeedMult) + " " + LoadBuildingStrings.GetBuildingName((int)BuildingType.Sail) + ")";
        }
        if (air.speedMultDueToWeight != 1f)
        {
            speedBreakdownText.text += "\n(x" + Game.ConvertToString(air.speedMultDueToWeight, 3) + " Weight)";
        }
        if (air.speedMultDueToPowerAmount != 1f)
        {
            speedBreakdownText.text += "\n(x" + Game.ConvertToString(air.speedMultDueToPowerAmount) + " " + LoadMessageStrings.GetKey(BuildingScript.BuildingState.No_Power.ToString()) + ")";
        }

    }

    public void DeselectIsland()
    {
        selectedIsland = null;
        islandSelectedPanel.gameObject.SetActive(false);
    }

    public void SelectIsland(Island island)
    {
        selectedIsland = island;
        islandSelectedPanel.gameObject.SetActive(true);
    }

    private void AddPlanes()
    {
        Air.instance.planeManager.SendPlaneTo(selectedIsland);
    }

    private void DecreasePlanes()
    {
        Air.instance.planeManager.RemovePlaneFrom(selectedIsland);
    }
}
