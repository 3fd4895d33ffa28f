/*
 * Drives the color picker that the info panel shows for light buildings. Awake ties each button to
 * its colors entry, labels the buttons from 1, and wires the apply-to-all button and the two fairy
 * light toggles. A click sets the color on infoPanel.building through SetColor, then moves the
 * outline that marks the chosen button. For a fairy light controller, the color goes to
 * FaerieLightManager and the state is read from Game.current. For other buildings, the light, its
 * particles and the emissive material change on the building itself.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles color palettes in lighthouse
/// Also handles Faerie Light Controller
/// </summary>
public class ColorPalette : MonoBehaviour
{
    public InfoPanel infoPanel;

    public Color[] colors;
    public Material[] emissiveMats;

    [HideInInspector] public Button[] colorBtns;
    public Transform colorBtnsGroup;
    public Button applyToAllBtn; //Used to apply lighthouse index to all lighthouses

    public GameObject colorSelectionPanel;

    public Toggle rainbowToggle;

    public Toggle fairyLightEnabledToggle;

    /// <summary>
    /// Last index that SetColor applied to a building that is not a fairy light controller;
    /// ApplyColorToAllLights reuses it.
    /// </summary>
    public int selectedIndex;

    void Awake()
    {
        colorBtns = colorBtnsGroup.GetComponentsInChildren<Button>();

        int counter = 1;

        foreach (Button colorBtn in colorBtns)
        {
            // The palette index comes from the button's name through Toolbox.getIndex, not from
            // its position; counter only sets the visible label.
            int index = Toolbox.getIndex(colorBtn.name);

            // colorBtn is a fresh variable in each iteration, so each listener captures its own
            // button.
            colorBtn.onClick.AddListener(()=> ClickedColorBtn(colorBtn));

            colorBtn.image.color = colors[index];

            colorBtn.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = counter.ToString();

            counter++;
        }

        applyToAllBtn.onClick.AddListener(() => ApplyColorToAllLights());

        rainbowToggle.onValueChanged.AddListener((bool a) =>            
        {
            // The toggle value is ignored and each change asks the manager to flip its state. This
            // is why the panel sets these toggles without notifying.
            FaerieLightManager.instance.ToggleRainbow();
        });

        fairyLightEnabledToggle.onValueChanged.AddListener((bool a) =>          
        {
            FaerieLightManager.instance.ToggleFairyLights();
        });
    }

    public void ShowColorSelectionPanel(bool isActive)
    {
        colorSelectionPanel.SetActive(isActive);
        if (isActive)
        {
            UpdateColorSelectedUI();
            // Apply-to-all is hidden for the fairy light controller, while the rainbow and on/off
            // toggles show only for it.
            applyToAllBtn.gameObject.SetActive(infoPanel.building.data.buildingType != BuildingType.Fairy_Light_Controller);
            rainbowToggle.gameObject.SetActive(infoPanel.building.data.buildingType == BuildingType.Fairy_Light_Controller);
            fairyLightEnabledToggle.gameObject.SetActive(infoPanel.building.data.buildingType == BuildingType.Fairy_Light_Controller);
        }        
    }

    void UpdateColorSelectedUI()
    {
        if(infoPanel.building != null)
        {
            int colorIndex = infoPanel.building.lightCubeColorIndex;
            if (infoPanel.building.data.buildingType == BuildingType.Fairy_Light_Controller)
            {
                colorIndex = Game.current.fairyLightColorIndex;
                // SetIsOnWithoutNotify shows the saved state without firing the listeners, which
                // would otherwise flip it again.
                rainbowToggle.SetIsOnWithoutNotify(Game.current.isRainbowFairyLights);
                fairyLightEnabledToggle.SetIsOnWithoutNotify(Game.current.isFairyLightsOn);
            }

            foreach (Button colorBtn in colorBtns)
            {
                // Only the button whose index matches the current color gets an enabled outline.
                colorBtn.GetComponent<Outline>().enabled = Toolbox.getIndex(colorBtn.name) == colorIndex;
            }
        }
    }

    public void ClickedColorBtn(Button colorBtn)
    {
        // Set the light and color according to the button colour
        int index = Toolbox.getIndex(colorBtn.name);
        SetColor(infoPanel.building, index);

        // Deal with the outline around the button (so that we know which one is active)
        UpdateColorSelectedUI();
    }

    public void SetColor(BuildingScript bs, int index)
    {
        if(bs.data.buildingType == BuildingType.Fairy_Light_Controller)
        {
            FaerieLightManager.instance.SetColor(index, true);
            return;
        }
        else
        {
            // The same index is used for colors and emissiveMats, so the two arrays must line up
            // entry for entry.
            Color colour = colors[index];

            bs.light.color = colour;
            ParticleSystem.MainModule main = bs.light.GetComponentInChildren<ParticleSystem>(true).main;
            main.startColor = colour;
            // Material slot 1 of the first MeshRenderer under the building is the emissive part.
            // The array is edited and then assigned back, because sharedMaterials returns a copy.
            MeshRenderer mr = bs.GetComponentInChildren<MeshRenderer>();
            Material[] materials = mr.sharedMaterials;
            materials[1] = emissiveMats[index];
            mr.sharedMaterials = materials;
            // Stored on the building so UpdateColorSelectedUI can outline the right button when
            // the panel opens again.
            bs.lightCubeColorIndex = index;
        }

        selectedIndex = index;
    }

    public void ApplyColorToAllLights()
    {
        // Every building whose type matches the one open in the info panel gets the stored
        // selectedIndex.
        foreach (BuildingScript building in Toolbox.instance.buildingManager.buildings)
        {
            if (building.buildingType == Toolbox.instance.infoPanel.building.buildingType)
            {
                SetColor(building, selectedIndex);
            }
        }
    }
}
