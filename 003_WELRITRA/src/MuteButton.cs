using UnityEngine;
using UnityEngine.UI;

public class MuteButton : MonoBehaviour {

	public Sprite muteIcon;
	public Sprite unmutedIcon;

    /// <summary>
    /// this is an ugly thing used ONLY for the coffee machine :) because its a class that is used in other places too..
    /// </summary>
    public bool useSimpleVersionForCafe = false;
    Image image;

    void Start() {
		GetComponent<Button> ().onClick.AddListener (() => ClickedBtn ());
        image = GetComponent<Image>();

        // this is an ugly thing used ONLY for the coffee machine :) because its a class that is used in other places too..
        // this stops music from disappearing after pressing it 
        if (!useSimpleVersionForCafe)
        {
            // Following the music mute toggle keeps the icon right when mute is changed from the
            // settings panel.
            CanvasGlobal.instance.settingsPanel.musicSlider.muteToggle.onValueChanged.AddListener(UpdateSprite);
        }

        UpdateSprite();
	}

	private void ClickedBtn() {
        if (!useSimpleVersionForCafe)
        {
            // Flipping the toggle fires its listener, which saves the mute and updates the mixer.
            CanvasGlobal.instance.settingsPanel.musicSlider.muteToggle.isOn = !CanvasGlobal.instance.settingsPanel.musicSlider.muteToggle.isOn;
        }
        else
        {
            AudioListener.volume = AudioListener.volume == 0 ? 1 : 0;
            MessageScript.instance.displayMessage(AudioListener.volume == 0 ? "Muted" : "Unmuted", 2f, false, "");
        }
		UpdateSprite ();
	}

    void UpdateSprite(bool isOn = false) {
		// The icon always reflects the saved music mute, even in cafe mode, and the bool argument
		// exists only to match the toggle event.
		image.sprite = SaveLoad.settings.MusicMuted ? muteIcon : unmutedIcon;
	}

    private void OnDestroy()
    {
        // this is an ugly thing used ONLY for the coffee machine :) because its a class that is used in other places too..
        // this stops music from disappearing after pressing it 
        if (!useSimpleVersionForCafe)
        {
            // Must mirror the subscription in Start, or the settings toggle keeps calling into a
            // destroyed button.
            CanvasGlobal.instance.settingsPanel.musicSlider.muteToggle.onValueChanged.RemoveListener(UpdateSprite);
        }
    }
}
