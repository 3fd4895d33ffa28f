using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Localization.Settings;

/// <summary>
/// Drives a settings button that turns the experimental challenges mode on or off. The dot shows
/// the current state: green for on, red for off. On Start, the saved flag is cleared for saves from
/// before version 55 of major version 0. The button is only shown in English for non-demo builds
/// that have the toggle feature, and it checks this again when the locale changes. Clicking opens a
/// confirm popup whose two choices set the flag, save the settings and recolour the dot.
/// </summary>
public class ToggleExperimentalFeaturesButton : MonoBehaviour {
    public Image dot;
    // Start is called before the first frame update
    void Start(){
        DisableExperimentalOnVersionsBelowV55();

        GetComponent<Button>().onClick.AddListener(ClickedBtn);

        UpdateDot();
        // Unsubscribed in OnDestroy so the static event does not keep calling a destroyed button.
        LocalizationSettings.SelectedLocaleChanged += OnLocaleChanged;
        UpdateBtnActiveSelf();
    }
    void OnLocaleChanged(UnityEngine.Localization.Locale locale) {
        UpdateBtnActiveSelf();
    }
    private void OnDestroy() {
        LocalizationSettings.SelectedLocaleChanged -= OnLocaleChanged;
    }
    void UpdateBtnActiveSelf() {
        gameObject.SetActive(Game.IsEnglish && !Main.instance.gameData.isDemo && Main.instance.gameData.hasExperimentalToggle);
    }
    void DisableExperimentalOnVersionsBelowV55() {
        var latestSavefile = SavefileManager.GetLatestSavefile();
        // The flag is only cleared when the latest save is older than version 55 with major
        // version 0 and the flag is set; it is changed in memory but not saved here.
        if (latestSavefile != null && SaveLoad.settings.isItchExperimental && latestSavefile.version < 55 && latestSavefile.majorVersion == 0) {
            SaveLoad.settings.isItchExperimental = false;
        }
    }
    void ClickedBtn() {
        PopupBox.instance.OpenPopup(
                    "Once enabled, you unlock the <color=#00ffff>CHALLENGES UPDATE</color>.\n\n<color=yellow>7 New ascension skills</color> become available, 6 of which are <color=yellow>locked behind challenges</color>.\n\nYou can disable anytime to return savefiles to normal.\n\nIf you have feedback, feel free to leave a comment or share it directly on Discord!"
                    , "Enable Challenges & New Ascension skills?"
                    , "Enable"
                    , "Disable"
                    , ""
                    , 1f
                    ,delegate() {
                        SaveLoad.settings.isItchExperimental = true;
                        SaveLoad.saveSettings();
                        UpdateDot();
                    }
                    ,delegate() {
                        SaveLoad.settings.isItchExperimental = false;
                        SaveLoad.saveSettings();
                        UpdateDot();
                    }
                    );
    }
    void UpdateDot() {
        dot.color = SaveLoad.settings.isItchExperimental ? Color.green : Color.red;
    }
}
