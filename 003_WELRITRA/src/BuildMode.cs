/*
 * Tracks which edit mode the player is in (Default, Delete, Delete_Decks or Upgrade) and drives
 * the visuals and click handling for it. Key presses in Update call ToggleMode, which resets the
 * building manager's placement state and then refreshes the wireframe boxes, the mode panel and
 * the selection layer masks. The hover callbacks store the hovered building and show a box on it:
 * red in either delete mode, green in Upgrade. ClickedOnBuilding then deletes or upgrades that
 * building, depending on the mode. The hovered building is kept between calls, so a mode switch
 * can re-highlight it without the pointer moving.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class BuildMode : MonoBehaviour
{
    /// <summary>
    /// True for every mode except Default, Delete_Decks included.
    /// </summary>
    public bool inBuildMode => buildModeType != BuildModeType.Default;

    [Header("Game Objects")]
    public Transform wireframeBoxes;

    public BuildModeType buildModeType;

    public BoxWireframe wireframeBoxRed;

    public BoxWireframe wireframeBoxGreen;
    [Header("UI")]
    public Image modePanel;

    public TextMeshProUGUI modeText;

    /// <summary>
    /// Last building the pointer entered. It is cleared on exit, and ToggleMode uses it to redraw
    /// the highlight in the new mode's colour.
    /// </summary>
    private BuildingScript buildingHovered;

    [Header("Panel Colors")]
    public Color upgradePanelColor = Color.green;

    public Color deletePanelColor = Color.red;
    public enum BuildModeType
    {
        Default,
        /// <summary>
        /// None has the same value as Default, so a comparison against either name matches the same
        /// mode.
        /// </summary>
        None = Default,
        Delete,
        Upgrade,
        Delete_Decks
    }

    private void Start()
    {
        wireframeBoxRed.Initialize();
        wireframeBoxGreen.Initialize();
    }

    private void Update()
    {
        // Shortcuts are read only in the Havendock game and only while the toolbox allows key
        // input. Delete_Decks has no key in this method.
        if (Game.isHavendock && Toolbox.instance.allowInputKeys)
        {
            if (Input.GetKeyDown(SaveLoad.shortcutKeys.deleteModeKey))
            {
                ToggleMode(BuildModeType.Delete);
            }
            if (Input.GetKeyDown(SaveLoad.shortcutKeys.upgradeModeKey))
            {
                ToggleMode(BuildModeType.Upgrade);
            }
        }
    }

    /// <summary>
    /// Returns true only when the mode actually changed, after refreshing the boxes and masks. If
    /// the mode is already Default, it does nothing and returns false.
    /// </summary>
    public bool SetToDefaultMode()
    {
        if (buildModeType != BuildModeType.Default)
        {
            buildModeType = BuildModeType.Default;
            UpdateWireframeBoxesVisibility();
            UpdateLayerMasks();
            return true;
        }
        return false;
    }

    public void ToggleMode(BuildModeType newBuildMode)
    {
        // Asking for the current mode again switches back to Default, so one key both enters and
        // leaves a mode. In Delete, ToggleMode(Delete) gives Default, while ToggleMode(Upgrade)
        // goes straight to Upgrade.
        buildModeType = ((buildModeType != newBuildMode) ? newBuildMode : BuildModeType.Default);
        Toolbox.instance.buildingManager.ExitBuildingMode();
        // Entering a non-default mode drops the current building selection; returning to Default
        // leaves the selection alone.
        if (buildModeType != BuildModeType.Default && (bool)Toolbox.instance.buildingManager.selectedBuilding)
        {
            Toolbox.instance.buildingManager.deselectBuilding();
        }
        // Both boxes are hidden before visibility is recomputed, then the stored hovered building
        // is highlighted again in the new mode's colour.
        HideAllBoxes();
        UpdateWireframeBoxesVisibility();
        UpdateLayerMasks();
        if (buildModeType != BuildModeType.Default && buildingHovered != null)
        {
            OnHoveredOverBuilding(buildingHovered);
        }
    }

    private void UpdateLayerMasks()
    {
        Toolbox.instance.selectObjectScript.UpdateLayerMasks();
    }

    private void UpdateWireframeBoxesVisibility()
    {
        // Boxes are only ever hidden here; showing one is left to the hover callbacks.
        if (buildModeType != BuildModeType.Delete && buildModeType != BuildModeType.Delete_Decks)
        {
            wireframeBoxRed.SetActive(false);
        }
        if (buildModeType != BuildModeType.Upgrade)
        {
            wireframeBoxGreen.SetActive(false);
        }
        modePanel.gameObject.SetActive(buildModeType != BuildModeType.Default);
        // Key named in the hint line. It stays None in Default, where the panel is hidden anyway.
        KeyCode x = KeyCode.None;
        if (buildModeType == BuildModeType.Upgrade)
        {
            modePanel.color = upgradePanelColor;
            x = SaveLoad.shortcutKeys.upgradeModeKey;
        }
        else if (buildModeType == BuildModeType.Delete || buildModeType == BuildModeType.Delete_Decks)
        {
            modePanel.color = deletePanelColor;
            x = SaveLoad.shortcutKeys.deleteModeKey;
        }
        string text = "";
        switch (buildModeType)
        {
            case BuildModeType.Delete_Decks:
                text = LoadMessageStrings.GetKey("Delete Deck Mode");
                break;
            case BuildModeType.Delete:
                text = LoadMessageStrings.GetKey("Delete Mode");
                break;
            case BuildModeType.Upgrade:
                text = LoadMessageStrings.GetKey("Upgrade Mode");
                break;
        }
        string text2 = string.Format(LoadMessageStrings.GetKey("PressXtoToggleOff"), x.ToString() ?? "");
        // Puts the mode name on the first line and the toggle-off hint below it, shrunk to 75%
        // with TextMeshPro's size tag.
        modeText.text = text + "\n<size=75%>" + text2 + "</size>";
    }

    public void OnHoveredOverBuilding(BuildingScript bs)
    {
        buildingHovered = bs;
        if (buildModeType == BuildModeType.Delete || buildModeType == BuildModeType.Delete_Decks)
        {
            ShowWireframeBox(bs, wireframeBoxRed);
        }
        else if (buildModeType == BuildModeType.Upgrade)
        {
            ShowWireframeBox(bs, wireframeBoxGreen);
        }
    }

    public void ShowWireframeBox(BuildingScript bs, BoxWireframe wireframeBox)
    {
        Toolbox.instance.buildingManager.UpdateWireframeBoxPositionRotationScale(bs, wireframeBox.gameObject);
        wireframeBox.SetActive(true);
    }

    public void OnExitHoverOverBuilding(BuildingScript bs)
    {
        buildingHovered = null;
        if (buildModeType != BuildModeType.Default)
        {
            HideAllBoxes();
        }
    }

    private void HideAllBoxes()
    {
        wireframeBoxRed.SetActive(false);
        wireframeBoxGreen.SetActive(false);
    }

    public void ClickedOnBuilding(BuildingScript bs)
    {
        // The red box is hidden only when deleteBuilding reports success, so a refused delete
        // keeps the building highlighted.
        if (buildModeType == BuildModeType.Delete || buildModeType == BuildModeType.Delete_Decks)
        {
            if (Toolbox.instance.buildingManager.deleteBuilding(bs))
            {
                wireframeBoxRed.SetActive(false);
            }
        }
        else if (buildModeType == BuildModeType.Upgrade)
        {
            bs.TryToUpgrade();
        }
    }
}
