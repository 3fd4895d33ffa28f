/*
 * Builds the options panel for a selected building. OpenUI initializes lazily, then decides for
 * each positional option slot from 0 to 5 whether it applies, each slot by its own rule. It then
 * forces some slots on for storage boxes, syncs every toggle to the building's stored options and
 * counts the visible rows. When the count is zero it shows a "has no options" message. For a few
 * building types an idle-threshold slider is also shown. The slider edits game-wide thresholds in
 * Game.current rather than per-building values, and the last building handed to the slider is kept
 * in a field for the slider's change handler.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BuildingOptions : MonoBehaviour
{
    public List<bool> defaultBools;
    [HideInInspector]
    [System.NonSerialized]
    public BuildingOption[] buildingOptions = new BuildingOption[0];
    Image image;
    public TextMeshProUGUI noOptionsText;


    public GameObject blockOptionalInputToggle;

    [Header("Threshold Slider")]
    //This is the slider allows the user to adjust the threshold.
    public Slider thresholdSlider;
    public GameObject thresholdSliderParent;
    public TextMeshProUGUI thresholdText;
    //The popup script is attached to the Thresholdslider gameobject because it is the gameobject the mouse interacts with.
    public PopupScript sliderPopupScript;
    string originalText;

    bool initialized = false;

    public bool showThresholdFeature;

    BuildingScript bs;
    public void Initialize()
    {
        //Save the original text
        originalText = sliderPopupScript.body;
        // Passing true includes inactive children. The hierarchy order of these children is what
        // the fixed slot numbers 0 to 5 below rely on.
        buildingOptions = GetComponentsInChildren<BuildingOption>(true);
        foreach (BuildingOption b in buildingOptions)
        {
            b.Initialize();
        }
        image = GetComponent<Image>();

        thresholdSlider.onValueChanged.AddListener(OnThresholdSliderValueChanged);
        initialized = true;
    }

    /// <summary>
    /// Returns true when at least one option row or the threshold slider ends up visible.
    /// </summary>
    public bool OpenUI(BuildingScript bs)
    {
        if(!initialized)
            Initialize();
        if(buildingOptions.Length > 0)
        {
            if (bs.data.buildingType == BuildingType.Giant_Bird_Nest)
            {
                buildingOptions[0].SetActive(true, bs);
            }
            else
            {
                // Slot 0 is for buildings that can work and consume power or mana or pollute, for
                // example powerProduction -5 or pollution 2. The nest is the exception and always
                // gets it.
                buildingOptions[0].SetActive(!bs.data.cannotWork && (bs.data.powerProduction < 0 || bs.data.manaProducedPerSec < 0 || bs.data.pollution > 0), bs);
            }
        }
        else
        {
            Debug.LogError("BuildingOptions.cs Length insufficient:" + buildingOptions.Length);
        }

        if (buildingOptions.Length > 1)
        {
            if (bs.data.buildingType == BuildingType.Scuba_Station)
            {
                // Slot 1 is hidden for the scuba station and for buildings flagged
                // cannotTakeInput. Otherwise it appears only for crafters or buildings that
                // consume resources.
                buildingOptions[1].SetActive(false,bs);
            }
            else if (bs.data.cannotTakeInput)
            {
                buildingOptions[1].SetActive(false, bs);
            }
            else
            {
                buildingOptions[1].SetActive(bs.data.canCraftItems || bs.data.resourcesConsumed.Length != 0, bs);
            }

        }
        else
        {
            Debug.LogError("BuildingOptions.cs Length insufficient:" + buildingOptions.Length);
        }


        if (buildingOptions.Length > 2)
        {
            // Slot 2 is hidden when the building's only output is the bird feather or the palace
            // viewpoint item. Note that these checks read the instance's resourcesProduced, while
            // the fallback reads the data's list.
            if (bs.resourcesProduced.Length == 1 && bs.resourcesProduced[0] == ItemType.Giant_Bird_Feather)
            {
                buildingOptions[2].SetActive(false, bs);
            }
            else if (bs.resourcesProduced.Length == 1 && bs.resourcesProduced[0] == ItemType.Palace_Viewpoint_Item)
            {
                buildingOptions[2].SetActive(false, bs);
            }
            else
            {
                buildingOptions[2].SetActive(bs.data.canCraftItems || bs.data.resourcesProduced.Length != 0, bs);
            }
        }
        if (buildingOptions.Length > 3)
        {
            // Slot 3 applies only to buildings that burn fuel.
            buildingOptions[3].SetActive(bs.data.fuelConsumed != ItemType.Nothing, bs);
            // For a farm beside a sprinkler, an overlay is placed over slot 3. Its position is
            // copied a frame later.
            if (bs.isAFarmAndNextToSprinkler)
            {
                blockOptionalInputToggle.SetActive(true);
                StartCoroutine(UpdateUIPositionCR());
            }
            else if (blockOptionalInputToggle.activeSelf)
            {
                blockOptionalInputToggle.SetActive(false);
            }
        }
        else
        {
            Debug.LogError("BuildingOptions.cs Length insufficient:" + buildingOptions.Length);
        }

        if (buildingOptions.Length > 4)
        {
            if (bs.data.isStorage)
            {
                buildingOptions[4].SetActive(true, bs);
            }else
                buildingOptions[4].SetActive(bs.resourcesProduced.Length != 0 && Inventory.instance.getItemData(bs.resourceProduced).canBeEatenAtDiningTable, bs);
        }
        else
        {
            Debug.LogError("BuildingOptions.cs Length insufficient:" + buildingOptions.Length);
        }

        if (buildingOptions.Length > 5)
        {
            // Slot 5 needs a recipe with more than one output and is never shown on storage.
            buildingOptions[5].SetActive(bs.hasRecipe && bs.recipe.outputs.Length > 1 && !bs.data.isStorage, bs);
        }
        else
        {
            Debug.LogError("BuildingOptions.cs Length insufficient:" + buildingOptions.Length);
        }

        // Runs after the per-slot rules, so for storage boxes slots 1, 2 and 4 end up visible
        // whatever those rules decided.
        if (bs.data.buildingType == BuildingType.Storage_Box)//You always want to retrieve, as well as bring inputs, even though storage boxes don't take input
        {
            for(int i = 0; i < buildingOptions.Length; i++)
            {
                if(i == 1 || i == 2 || i == 4)
                    buildingOptions[i].SetActive(true, bs);
            }
        }
        int activeUIChildren = 0;
        int index = 0;
        foreach (BuildingOption o in buildingOptions)
        {
            // Assumes bs.options has an entry for every option child. Changing isOn fires the
            // toggle's listener, which writes this same value back into bs.options.
            o.toggle.isOn = bs.options[index];
            if(o.gameObject.activeSelf)
                activeUIChildren += 1;
            index += 1;
        }

        // Hands back the stored threshold so the slider can be set to it. The visible slider
        // counts as one more row.
        int minThresholdPercent = UpdateSliderThresholdUI(bs);
        if (thresholdSliderParent.activeSelf)
        {
            // maxValue was already set, so the value is clamped to it, for example 50 for the
            // snack stand. A change fires OnThresholdSliderValueChanged, which rewrites the label
            // with the new value.
            thresholdSlider.value = minThresholdPercent;
            activeUIChildren += 1;
        }

        noOptionsText.gameObject.SetActive(activeUIChildren == 0);
        // The text is set even when the message stays hidden.
        noOptionsText.text = bs.data.displayName + " " + LoadMessageStrings.GetKey("has no options.");

        return activeUIChildren > 0;
    }

    IEnumerator UpdateUIPositionCR()
    {
        // Waiting until the end of the frame lets the layout place slot 3 before its position is
        // copied.
        yield return new WaitForEndOfFrame();
        blockOptionalInputToggle.transform.position = buildingOptions[3].transform.position;//So that it matches
    }

    /// <summary>
    /// Returns 90 when the feature is off and 0 for types without a threshold. In both cases the
    /// slider parent is hidden, so OpenUI does not use the value.
    /// </summary>
    int UpdateSliderThresholdUI(BuildingScript bs)
    {
        if (!showThresholdFeature)
        {
            thresholdSliderParent.SetActive(false);
            return 90;
        }

        this.bs = bs;
        int minThresholdPercent = 0;
        string stateText = "";
        float maxPercent = 90;
        //If it is a regular object:
        if (bs.data.isRock)
        {
            stateText = "Sleep";
            minThresholdPercent = Game.current.rockMinSleep;
        }
        else
        {
            switch (bs.buildingType)
            {
                case BuildingType.Cookhouse:
                    stateText = "Hunger: ";
                    minThresholdPercent = Game.current.cookhouseMinHunger;
                    break;
                case BuildingType.Water_Tank:
                    stateText = "Thirst";
                    minThresholdPercent = Game.current.waterTankMinThirst;
                    break;
                case BuildingType.Snack_Stand:
                    stateText = "Hunger";
                    minThresholdPercent = Game.current.snackTableMinHunger;
                    maxPercent = 50;
                    break;
                default:
                    thresholdSliderParent.SetActive(false);
                    return 0;
            }


        }
        thresholdSliderParent.SetActive(true);
        thresholdSlider.maxValue = maxPercent;
        // The template saved in Initialize still holds the "[prefix]" marker, so replacing it
        // again on each call works.
        sliderPopupScript.body = originalText.Replace("[prefix]", stateText);
        // The label shows the slider's current value rather than minThresholdPercent, which OpenUI
        // applies afterwards.
        thresholdText.text = string.Format("Min {0}:<color=yellow><size=120%> {1}%</size></color>\n(Idle Threshold)", stateText, thresholdSlider.value);

        return minThresholdPercent;
    }

    void OnThresholdSliderValueChanged(float value)
    {
        if (!showThresholdFeature)
            return;

        // Truncates toward zero, so 37.8 is stored as 37.
        int i = (int)value;
        switch (bs.buildingType)
        {
            case BuildingType.Cookhouse:
                Game.current.cookhouseMinHunger = i;
                break;
            case BuildingType.Water_Tank:
                Game.current.waterTankMinThirst = i;
                break;
            case BuildingType.Snack_Stand:
                Game.current.snackTableMinHunger = i;
                break;
        }
        // The rock check is separate from the switch, so a rock's value goes to rockMinSleep.
        if (bs.data.isRock)
        {
            Game.current.rockMinSleep = i;
        }

        // Re-runs the UI update so the label shows the new value.
        UpdateSliderThresholdUI(bs);
    }
}
