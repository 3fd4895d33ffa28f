/*
 * Runs the popup where the player picks a region and a public, private or self-hosted room. Awake
 * wires the buttons to CreateOrJoinRoomButton, restores the saved region and applies it once.
 * JustChangedDropdown saves each new choice and shows only the texts and buttons for that region.
 * Close leaves the popup open while the current server is flagged unavailable on the demo.
 */
using System;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

public class PublicOrPrivateRoomPopup : MonoBehaviour
{
    public GameObject btnsPublicPrivateRooms;
    public Button publicRoomBtn;
    public Button privateRoomBtn;

    public TMPro.TMP_Dropdown regionSelectDropdown;
    public CreateOrJoinRoomButton createOrJoinRoomButton;
    public GameObject serverNotAvailableInDemoText;

    public GameObject bestRegionText;
    public GameObject chinaServersFullText;
    public GameObject hongKongServer2Text;

    public GameObject selfHostedIPInputField;
    public GameObject btnsSelfHostedRooms;
    public Button createJoinRoomBtn;

    public Button selfHostedInstructionsBtn;
    public GameObject selfHostedInstructionsPanel;
    public GameObject selfHostedInstructionsLinkZH;

    void Awake()
    {
        publicRoomBtn.onClick.AddListener(createOrJoinRoomButton.CreateOrJoinPublicRoom);
        privateRoomBtn.onClick.AddListener(createOrJoinRoomButton.OpenRoomPanel);

        // Added after the room actions, so Close runs second on each click.
        publicRoomBtn.onClick.AddListener(Close);
        privateRoomBtn.onClick.AddListener(Close);

        // The typed IP is written to settings before the room panel opens, so the panel reads the
        // new value.
        createJoinRoomBtn.onClick.AddListener(() => {
            Debug.Log(selfHostedIPInputField.GetComponent<TMPro.TMP_InputField>().text);
            SaveLoad.settings.selfHostedIP = selfHostedIPInputField.GetComponent<TMPro.TMP_InputField>().text;
            createOrJoinRoomButton.OpenRoomPanel();
        });

        // The Chinese instructions link is shown only when the selected locale's two-letter
        // language is zh; this is checked once, in Awake.
        selfHostedInstructionsLinkZH.SetActive(LocalizationSettings.SelectedLocale.Identifier.CultureInfo.TwoLetterISOLanguageName == "zh");

        selfHostedInstructionsBtn.onClick.AddListener(() => {
            selfHostedInstructionsPanel.SetActive(true);
        });

        // A saved region index past the dropdown options, e.g. 7 with 5 options, resets to
        // BestRegion so the dropdown value stays valid.
        if ((int)SaveLoad.settings.multiplayerRegion >= regionSelectDropdown.options.Count) {
            SaveLoad.settings.multiplayerRegion = MultiplayerRegion.BestRegion;
        }

        regionSelectDropdown.value = (int)SaveLoad.settings.multiplayerRegion;

        regionSelectDropdown.onValueChanged.AddListener(JustChangedDropdown);

        // The value assignment above happens before the listener is added, so this call applies
        // the region's visibility settings once on startup.
        JustChangedDropdown(regionSelectDropdown.value);
    }

    public void Open() {
        gameObject.SetActive(true);
    }

    void Close() {
        if (!createOrJoinRoomButton.isCurrentServerAvailableOnDemo)
            return;
        gameObject.SetActive(false);
    }

    private void JustChangedDropdown(int value) {
        // change region
        SaveLoad.settings.multiplayerRegion = (MultiplayerRegion)regionSelectDropdown.value;
        SaveLoad.saveSettings();

        chinaServersFullText.SetActive(SaveLoad.settings.multiplayerRegion == MultiplayerRegion.ChinaBWSZ);
        bestRegionText.SetActive(SaveLoad.settings.multiplayerRegion == MultiplayerRegion.BestRegion);
        hongKongServer2Text.SetActive(SaveLoad.settings.multiplayerRegion == MultiplayerRegion.HongKong2);

        selfHostedIPInputField.SetActive(SaveLoad.settings.multiplayerRegion == MultiplayerRegion.SelfHosted);
        btnsPublicPrivateRooms.SetActive(SaveLoad.settings.multiplayerRegion != MultiplayerRegion.SelfHosted);
        btnsSelfHostedRooms.SetActive(SaveLoad.settings.multiplayerRegion == MultiplayerRegion.SelfHosted);

        // The flag is set true on every change, so the demo notice below is hidden and Close is
        // allowed to hide the popup.
        createOrJoinRoomButton.isCurrentServerAvailableOnDemo = true;

        serverNotAvailableInDemoText.SetActive(!createOrJoinRoomButton.isCurrentServerAvailableOnDemo);
    }
}
