/*
 * Edits a SandboxData through tabbed toggles and sliders. In a game scene it edits the running
 * game's own data; elsewhere it edits a new default object. Each control's setting number comes
 * from the digits at the end of its object name. DisplayUI copies data into the controls and the
 * two Apply methods copy controls into data, all switching on that number. A new setting therefore
 * needs a suitably named object and matching cases in all three. Lock screens cover the panel in
 * multiplayer, in the demo or on web, and while sandbox mode is off.
 */
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization.Components;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SandboxUI : MonoBehaviour
{
    public static SandboxUI instance;

    public TabButtons tabButtons;

    public GameObject lockScreenMultiplayer;
    public GameObject lockScreenDemo;
    public GameObject lockScreenSandboxOptions;

    public SandboxData sandboxData;

    public Button backButton;
    public Button confirmButton;
    public Button resetToDefaultBtn;
    public Toggle sandboxModeToggle;
    public Toggle isNewFrontalSprinklersToggle;

    public bool printDebugs;
    /// <summary>
    /// Static, so the no-saves warning appears at most once per run even if the panel is created
    /// again.
    /// </summary>
    private static bool hasSeenWarningBefore;

    #region Default Values

    /// <summary>
    /// SubsystemRegistration runs before the first scene loads, so the flag starts false in each
    /// play session even when the editor keeps static values between sessions.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
    private static void ResetStaticVariables()
    {
        hasSeenWarningBefore = false; // Reset your static variables here
    }

    #endregion

    #region Settings

    /// <summary>
    /// Runs each time the panel is shown. The demo lock appears only when the multiplayer lock does
    /// not, so at most one covers the panel; the multiplayer lock applies in a game scene unless
    /// Photon is in offline mode.
    /// </summary>
    private void OnEnable()
    {
        lockScreenMultiplayer.SetActive(Scenes.isGameScene && !PhotonNetwork.OfflineMode);
        lockScreenDemo.SetActive((Main.instance.gameData.isSteamDemo || Game.isWebGL()) && !lockScreenMultiplayer.activeSelf);
    }

    // Start is called before the first frame update
    private void Start()
    {
        instance = this;
        // In a game scene this is the same object as the game's SandboxData, so each change takes
        // effect immediately.
        if (Scenes.isGameScene)
            sandboxData = Game.current.sandboxData;
        else
            sandboxData = new SandboxData();

        backButton.gameObject.SetActive(Scenes.isMainMenuOrCharSelect);
        confirmButton.gameObject.SetActive(Scenes.isMainMenuOrCharSelect);

        resetToDefaultBtn.onClick.AddListener(ResetToDefault);

        sandboxModeToggle.onValueChanged.AddListener(OnToggleSandboxMode);
        // The sandbox mode toggle gets two listeners: the warning and lock handler, and the
        // generic setting handler keyed on its own name.
        AddListenerToToggleOrSlider(sandboxModeToggle.transform);

        // DisplayUI runs before the tab listeners are attached, so filling the controls from saved
        // data does not fire the Apply handlers or their side effects.
        DisplayUI();
        UpdateSandboxModeBlockScreenVisibility();

        // Only direct children of each tab are wired, and each of them must carry a Toggle or a
        // SandboxSlider.
        foreach (GameObject t in tabButtons.tabs)
        {
            foreach (Transform g in t.transform)
            {
                AddListenerToToggleOrSlider(g);
            }
        }

        // Offered only while a game is loaded, its data still has this option off, and the game
        // data reports hasNewSprinklers.
        isNewFrontalSprinklersToggle.gameObject.SetActive(Game.current != null
            && !Game.current.sandboxData.isNewFrontalSprinklers
            && Main.instance.gameData.hasNewSprinklers);
    }

    /// <summary>
    /// The setting number is parsed from the name once, here, and captured by the handler, so
    /// renaming the object changes which setting it edits.
    /// </summary>
    private void AddListenerToToggleOrSlider(Transform g)
    {
        var toggle = g.GetComponent<Toggle>();
        int settingType = GetIndexFromObjName(g.name);

        if (toggle == null)
        {
            var slider = g.GetComponent<SandboxSlider>();
            // The handler reads the slider when it fires, so it writes the value after the change.
            slider.slider.onValueChanged.AddListener(delegate { ApplySliderSettingsToGame(settingType, slider); });
        }
        else
        {
            toggle.onValueChanged.AddListener(delegate { ApplyToggleSettingsToGame(settingType, toggle.isOn); });
        }
    }

    #region Toggles

    private void OnToggleSandboxMode(bool isOn)
    {
        // The warning needs all three: no save files, the toggle now on, and no earlier warning in
        // this run.
        if (SaveLoad.HasNoSavefiles && sandboxModeToggle.isOn && !hasSeenWarningBefore)
        {
            PopupBox.instance.OpenPopup(45, null, null, null);
            hasSeenWarningBefore = true;
        }

        UpdateSandboxModeBlockScreenVisibility();
    }

    /// <summary>
    /// With sandbox mode off, the reset button is hidden and a lock screen covers the options; with
    /// it on, reset shows and the lock lifts.
    /// </summary>
    private void UpdateSandboxModeBlockScreenVisibility()
    {
        resetToDefaultBtn.gameObject.SetActive(sandboxModeToggle.isOn);
        lockScreenSandboxOptions.SetActive(!sandboxModeToggle.isOn);
    }

    #endregion

    /// <summary>
    /// For a control to round-trip, its setting number needs a case both here and in the matching
    /// Apply method.
    /// </summary>
    private void DisplayUI()
    {
        foreach (GameObject t in tabButtons.tabs)
        {
            foreach (Transform g in t.transform)
            {
                int settingtype = GetIndexFromObjName(g.name);
                var slider = g.GetComponent<SandboxSlider>();
                // Toggle children have no SandboxSlider and get 0 here; only the slider cases
                // divide by it.
                int multiplier = slider == null ? 0 : slider.multiplier;

                if (printDebugs && slider)
                {
                    print($"Setting[{settingtype}]:Value={slider.slider.value}/Multiplier={multiplier}");
                }

                switch (settingtype)
                {
                    // Toggles
                    case 0:
                        g.GetComponent<Toggle>().isOn = sandboxData.characterDeaths;
                        break;
                    case 1:
                        g.GetComponent<Toggle>().isOn = sandboxData.pollution;
                        break;
                    case 9:
                        g.GetComponent<Toggle>().isOn = sandboxData.fires;
                        break;
                    case 10:
                        g.GetComponent<Toggle>().isOn = sandboxData.isSandboxMode;
                        break;
                    case 13:
                        g.GetComponent<Toggle>().isOn = sandboxData.canKickSettlers;
                        break;
                    case 98:
                        g.GetComponent<Toggle>().isOn = sandboxData.isNewFrontalSprinklers;
                        break;

                    // Sliders
                    case 2:
                        // Sliders show the stored value divided by their multiplier: 150 with
                        // multiplier 10 shows 15, and ApplySliderSettingsToGame turns 15 back into
                        // 150.
                        g.GetComponent<Slider>().value = (sandboxData.buildingSpeedPercent / multiplier);
                        break;
                    case 3:
                        g.GetComponent<Slider>().value = (sandboxData.hungerThirstRestDepletionRatePlayerPercent / multiplier);
                        break;
                    case 4:
                        g.GetComponent<Slider>().value = (sandboxData.hungerThirstRestDepletionRateSettlersPercent / multiplier);
                        break;
                    case 5:
                        g.GetComponent<Slider>().value = (sandboxData.happinessDepletionRatePercent / multiplier);
                        break;
                    case 6:
                        g.GetComponent<Slider>().value = (sandboxData.taxAmountPercent / multiplier);
                        break;
                    case 7:
                        g.GetComponent<Slider>().value = (sandboxData.buildingCostPercent / multiplier);
                        break;
                    case 8:
                        g.GetComponent<Slider>().value = (sandboxData.researchDurationPercent / multiplier);
                        break;
                    case 11:
                        g.GetComponent<Slider>().value = (sandboxData.settlerArrivalDurationPercent / multiplier);
                        break;
                    case 12:
                        g.GetComponent<Slider>().value = (sandboxData.traderArrivalDurationPercent / multiplier);
                        break;
                    case 14:
                        g.GetComponent<Slider>().value = (sandboxData.buildSpacePercent / multiplier);
                        break;
                    case 15:
                        g.GetComponent<Slider>().value = (sandboxData.researchCostPercent / multiplier);
                        break;
                    case 16:
                        g.GetComponent<Slider>().value = (sandboxData.boatSpeedPercent / multiplier);
                        break;
                    case 17:
                        g.GetComponent<Slider>().value = (sandboxData.playerBuildRangePercent / multiplier);
                        break;
                    case 18:
                        g.GetComponent<Slider>().value = (sandboxData.craneAndOilRigResearchesMaxLevelBonus / multiplier);
                        break;
                    case 19:
                        g.GetComponent<Slider>().value = (sandboxData.settlerMoveSpeedPercent / multiplier);
                        break;
                    case 20:
                        g.GetComponent<Slider>().value = (sandboxData.settlerCarryBonus / multiplier);
                        break;
                }
            }
        }
    }

    private void ApplyToggleSettingsToGame(int settingType, bool value)
    {
        switch (settingType)
        {
            case 0:
                sandboxData.characterDeaths = value;
                break;
            case 1:
                sandboxData.pollution = value;
                // Turning pollution off also sets the loaded game's pollution to 0.
                if (!sandboxData.pollution && Game.current != null)
                    Game.current.pollution = 0;
                break;
            case 9:
                sandboxData.fires = value;
                // Turning fires off puts out all fires through the riot manager, but only when a
                // Toolbox exists.
                if (!sandboxData.fires && Toolbox.instance != null)
                    Toolbox.instance.riotManager.PutOutAllFires();
                break;
            case 10:
                sandboxData.isSandboxMode = value;
                break;
            case 13:
                sandboxData.canKickSettlers = value;
                break;
            case 98:
                sandboxData.isNewFrontalSprinklers = value;
                // The sprinkler manager relinks every farm and sprinkler after this option
                // changes.
                Singleton<FarmSprinklerManager>.instance.UpdateAllFarmAndSprinklerReferencesToEachOther();
                break;
        }
    }

    /// <summary>
    /// Stores each setting as the slider value times the slider's multiplier.
    /// </summary>
    private void ApplySliderSettingsToGame(int settingType, SandboxSlider sandboxSlider)
    {
        var val = sandboxSlider.slider.value;
        var multiplier = sandboxSlider.multiplier;

        if (printDebugs)
            print($"{settingType}:{val}");

        switch (settingType)
        {
            case 2:
                // The cast applies to the slider value alone, before multiplying: 12.7 with
                // multiplier 10 gives 12 * 10 = 120.
                sandboxData.buildingSpeedPercent = (int)val * multiplier;
                break;
            case 3:
                sandboxData.hungerThirstRestDepletionRatePlayerPercent = (int)val * multiplier;
                break;
            case 4:
                sandboxData.hungerThirstRestDepletionRateSettlersPercent = (int)val * multiplier;
                break;
            case 5:
                sandboxData.happinessDepletionRatePercent = (int)val * multiplier;
                break;
            case 6:
                sandboxData.taxAmountPercent = (int)val * multiplier;
                break;
            case 7:
                sandboxData.buildingCostPercent = (int)val * multiplier;
                break;
            case 8:
                sandboxData.researchDurationPercent = (int)val * multiplier;
                break;
            case 11:
                sandboxData.settlerArrivalDurationPercent = (int)val * multiplier;
                break;
            case 12:
                sandboxData.traderArrivalDurationPercent = (int)val * multiplier;
                break;
            case 14:
                sandboxData.buildSpacePercent = (int)val * multiplier;
                break;
            case 15:
                sandboxData.researchCostPercent = (int)val * multiplier;
                break;
            case 16:
                sandboxData.boatSpeedPercent = (int)val * multiplier;
                // The player's boat, if present, recalculates its speed right away.
                if (PlayerBoat.instance != null)
                    PlayerBoat.instance.RecalculateSpeed();
                break;
            case 17:
                sandboxData.playerBuildRangePercent = (int)val * multiplier;
                break;
            case 18:
                sandboxData.craneAndOilRigResearchesMaxLevelBonus = (int)val * multiplier;
                break;
            case 19:
                sandboxData.settlerMoveSpeedPercent = (int)val * multiplier;
                break;
            case 20:
                sandboxData.settlerCarryBonus = (int)val * multiplier;
                break;
        }
    }

    #endregion

    #region buttons

    public void ResetToDefault()
    {
        // A fresh object replaces the old one in the panel and, when a game is running, in the
        // game, so both keep pointing at the same data.
        sandboxData = new SandboxData();
        // The sandbox mode toggle is not a tab child, so its current state is copied in here.
        sandboxData.isSandboxMode = sandboxModeToggle.isOn;
        if (Game.current != null)
            Game.current.sandboxData = sandboxData;
        // Setting control values raises their onValueChanged events, so each control whose value
        // changes runs its Apply handler again, with side effects such as those for pollution and
        // fires.
        DisplayUI();
    }

    #endregion

    /// <summary>
    /// Reads the setting number from just before the last character of the name, trying three
    /// digits, then two, then one: "Slider (100)" gives 100, "Toggle (13)" gives 13 and "Slider
    /// (5)" gives 5.
    /// </summary>
    public int GetIndexFromObjName(string objectName)
    {
        int result = 0;
        string indexString1 = objectName.Substring(objectName.Length - 4, 3);
        string indexString2 = objectName.Substring(objectName.Length - 3, 2);
        string indexString3 = objectName.Substring(objectName.Length - 2, 1);

        // The && stops at the first successful parse, which leaves its value in result; if all
        // three fail, TryParse leaves result at 0.
        if (!int.TryParse(indexString1, out result) && !int.TryParse(indexString2, out result))
            int.TryParse(indexString3, out result);

        return result;
    }
}
