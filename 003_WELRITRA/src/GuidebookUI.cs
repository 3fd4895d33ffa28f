/*
 * Builds and shows guidebook entries. Initialize runs once: it collects every GuidebookButton
 * under guideButtons, fills each with a title, body and tooltip through AssignText, sets which
 * buttons are visible, and then initializes the wiki. Entry text is English built in code, swapped
 * for LoadGuidebookStrings text when Game.useLocalization is set, and stored on the button itself.
 * Display later reads that stored text back by index, plays the video at the same index and marks
 * the entry as seen in Game.current. Display and GetGuidebookButton both rely on Initialize having
 * filled guidebookButtons.
 */
using NaughtyAttributes;
using TMPro;
using UnityEngine;
using UnityEngine.Video;

/// <summary>
/// Implements the UI of the Guidebook and Wikia, with buttons on the left to switch between tabs and display info in the
/// middle and right.
/// </summary>
public class GuidebookUI : MonoBehaviour
{
	[Header("Guidebook")]
	public TextMeshProUGUI titleText;
	public TextMeshProUGUI bodyText;
	/// <summary>
	/// Display tints this black when the entry has no clip and white when it has one.
	/// </summary>
	public UnityEngine.UI.RawImage rawImage;
	/// <summary>
	/// videos and videoNames are indexed by entry index, the same number as GuidebookButton.index.
	/// videoNames only feeds the error Display logs in the editor.
	/// </summary>
	public string[] videoNames;
	public VideoClip[] videos;
	public VideoURLSetter videoURLsetter;
	public VideoPlayer videoPlayer;

	public Transform guideButtons;
	public TabButtons tabButtons;
	// Needs to know how many guide buttons are there so that they can
	// know to display a new one.
	public GuidebookButton[] guidebookButtons;

	public Wikia wikia;
	public bool isOpen {
		get {
			return gameObject.activeSelf;
		}
	}

	/// <summary>
	/// Guards Initialize so it runs once, even though both OpenForTheFirstTime and outside callers
	/// may call it.
	/// </summary>
	private bool initialized;
	/// <summary>
	/// These are scratch fields shared by AssignText and LocalizeTitleBodyTooltip while one button
	/// is being filled. They are reset per button and then copied onto it, so after Initialize they
	/// hold only the last button's text.
	/// </summary>
	private string title = "";
	/// <summary>
	/// bodyRaw keeps the {0}-style placeholders, and body holds the formatted result.
	/// </summary>
	private string bodyRaw = "";
	private string body = "";
	private string tooltip = "";
	/// <summary>
	/// Opening color tag; each use in the text is closed with &lt;/color&gt;.
	/// </summary>
	private string cyan = "<color=#00ffff>";
	/// <summary>
	/// Lets only the first localization call per button take effect. This way the call at the end
	/// of AssignText can't overwrite a body that was already formatted.
	/// </summary>
	private bool hasGuidebookBtnBeenLocalized;

	/// <summary>
	/// Entry indexes referred to by name. AssignText uses them to pick text, and
	/// updateButtonVisibility hides SHORTCUT_KEYS on mobile.
	/// </summary>
	public const int SETTLERS = 4;
	public const int FEEDING_SETTLERS = 5;
	public const int SHORTCUT_KEYS = 6;
	public const int WATER_TANKS = 7;

	/// <summary>
	/// Tab 0 is the guidebook tab.
	/// </summary>
	public void OpenForTheFirstTime() {
		Initialize();
		OpenGuidebookTab();
	}

	public void Initialize() {
		if (initialized) {
			return;
		}
		this.initialized = true;

		// Initialize guidebook buttons
		guidebookButtons = guideButtons.GetComponentsInChildren<GuidebookButton>(true);
		// The list includes inactive children, so locked buttons still get their text and can be
		// shown later when unlocked.
		foreach (GuidebookButton gbb in guidebookButtons) {
			gbb.Initialize();
			AssignText(gbb);
		}
		// This has to follow the loop above, since it walks guidebookButtons.
		updateButtonVisibility();

		// Initialize Wikia
		wikia.Initialize();
	}

	public void ClickedGuideButton(int index) {
		Display(index);
	}

	/// <summary>
	/// Matches on each button's index field rather than its position in the array. When no button
	/// has that index it logs an error and returns null.
	/// </summary>
	public GuidebookButton GetGuidebookButton(int index) {
		foreach (GuidebookButton btn in guidebookButtons) {
			if (btn.index == index) {
				return btn;
			}
		}
		Debug.LogError("Guidebook.guidebookButtons[" + index + "] does not exist");
		return null;
	}

	[Button]
	private void updateButtonVisibility() {
		foreach (GuidebookButton gbb in guidebookButtons) {
			int index = gbb.index;
			// guidebookUnlocked and guidebookSeen are indexed by entry index. A locked entry is
			// hidden, and an unseen one shows its exclamation mark.
			gbb.gameObject.SetActive(Game.current.guidebookUnlocked[index]);
			gbb.exclamationMark.SetActive(!Game.current.guidebookSeen[index]);

			// Don't show shortcut keys if its mobile shortcut keys are fixed.
			if (index == SHORTCUT_KEYS && Game.isMobile()) {
				// This runs after the unlock check, so on mobile the shortcut entry stays hidden
				// even when it is unlocked.
				gbb.gameObject.SetActive(false);
			}
		}
	}

	public void Close() {
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Each branch sets the English text for one index. Entries whose body has placeholders
	/// localize first and then format bodyRaw, so translated text receives the same sprites or
	/// names. An index with no branch, such as 11, gets text only from the closing localization
	/// call, or stays empty when localization is off.
	/// </summary>
	private void AssignText(GuidebookButton gbb) {
		int index = gbb.index;
		// Reset for each button so the single localization pass below can run once per button,
		// and no button keeps the text of the one before it.
		hasGuidebookBtnBeenLocalized = false;
		title = body = bodyRaw = tooltip = "";
		if (index == 0) {
			title = "Movement";
			body = bodyRaw = "1. Move with the " + cyan + "[W, A, S, D]</color> keys.\n" +
				"2. Zoom in/out by scrolling the middle mouse wheel.\n" +
				"3. Hold down the middle mouse and move to orbit the camera.\n\n" +
				"You can change shortcut keys in the settings.";
			tooltip = "Learn how to move";
		}
		else if (index == 1) {
			title = "Building Decks";
			body = bodyRaw = "1. Select 'Base'\n" +
				"2.Select 'Deck'\n" +
				"3.Click on grids to build decks\n" +
				"4.Press " + cyan + "[ESC]</color> to exit building mode\n\n" +
				"Tip: Hold " + cyan + "[SHIFT]</color> to place multiple decks at once.";
			tooltip = "Learn how to build";
		}
		else if (index == 2) {
			title = "Getting Water";
			body = body = bodyRaw = "1. Build a "+cyan+"Pump</color>\n" +
			"2. Select the pump and in its info panel press the 'Pump' button\n" +
			"3. Wait for the pump to reach "+cyan+"100%</color>.\n" +
			"4. "+cyan+"Click the output slot</color> to collect seawater" + Item.GetSprite(ItemType.seawater) + " and press the 'Stop' button.\n" +
			"5. Build a "+cyan+"Distiller</color>\n" +
			"6. Select the distiller and click on the "+cyan+"input slot</color> to insert " + Item.GetSprite(ItemType.seawater) + ".\n" +
			"7. When the distiller reaches 100%, click the output slot to collect Water" + Item.GetSprite(ItemType.raw_water) + ".";
			tooltip = "Learn how to get drinkable water";
		}
		else if (index == 3) {
			title = "Farms";
			body = bodyRaw = "1. Build " + cyan + "birdhouses</color> to obtain seeds\n" +
				"2. Build a " + cyan + "Farm</color> and select it.\n" +
				"3. In the popup that appears, select a crop to grow. You need " + cyan + "4 seeds</color>.\n" +
				"4. Crops grow automatically over time, and up to 4 can grow in a plot.\n" +
				"5. When fully grown, you can harvest by selecting and clicking the farm's Output slot.\n" +
				"6. Insert new seeds in the Input slot so new crops can grow.";
			tooltip = "Learn how to grow your own food";
		}
		else if (index == SETTLERS) {
			title = "Settlers";
			body = bodyRaw = "You invited a settler to live on your settlement!\n\n" +
				"Settlers work for you, " + cyan + "carrying resources</color> to where they need to " +
				"be, such as carrying seeds from the birdhouse to plant in farms." +
				"Settlers can be manually assigned to work in facilities like the Pump, and Cookhouse, by selecting the facility and pressing the " + cyan + "Assign Settler</color>{0} icon.\n\n" +
				"Like you, each settler has Hunger{1}, " +
				"Thirst{2}, and Happiness{3}, and " +
				"needs a house to live in. As your settlement grows, they will have " +
				cyan + "needs</color>, such as wanting a church, higher quality meals, and even entertainment.";
			tooltip = "Learn what settlers do";

			// After localizing, bodyRaw holds the translated text with placeholders {0} to {3},
			// which are filled with the wrench, hunger, water and happiness sprites.
			LocalizeTitleBodyTooltip(index);
			body = string.Format(bodyRaw,
				Item.GetSprite(ItemType.wrench),
				Item.GetSprite(ItemType.hunger),
				Item.GetSprite(ItemType.raw_water),
				Item.GetSprite(ItemType.happiness));
		}
		else if (index == FEEDING_SETTLERS) {
			title = "Feeding Settlers";
			body = bodyRaw = "A " + cyan + "Cookhouse</color> is used to cook meals {0} for settlers or yourself.\n" +
				"1. Build a " + cyan + "Cookhouse</color> and " + cyan + "Dining Table</color>\n" +
				"2. Insert ingredients\n" +
				"3. Press 'Cook' or assign a settler to cook for you.\n" +
				"4. When a meal is cooked, a hungry settler automatically walks to collect it and carries it to eat at the nearest dining table.\n" +
				"Tip: Cooking meals {0} replenish more hunger than the sum of its ingredients. You can also collect the meals for yourself to eat.";
			tooltip = "Learn how to cook food for settlers";

			LocalizeTitleBodyTooltip(index);
			// {0} appears twice in this body, and both places get the meal sprite.
			body = string.Format(bodyRaw, Item.GetSprite(ItemType.meal));
		}
		else if (index == SHORTCUT_KEYS) {
			title = "Shortcut Keys";
			body = bodyRaw = cyan + "[Ctrl + Click]</color> a building to take out its output items.\n" +
				cyan + "[Shift + Click]</color> a building to insert items into a building.";
			tooltip = "Learn some useful shortcut keys";
		}
		else if (index == WATER_TANKS) {
			title = "Water Tank";
			body = bodyRaw = "Settlers will only drink water from a Water Tank.\n" +
			"Settlers will carry water from Distillers to it.\n" +
			"Once filled, thirsty settlers will automatically go to drink from it.";
			tooltip = "Learn how to distribute water to settlers";
		}
		else if (index == 8) {
			title = "Traders";
			body = bodyRaw = "Traders let you buy items to progress your settlement.\n\n" +
				"Different traders come to the lighthouse as you progress through the game. Each trader sells different resources.\n\n" +
				"You can gain <color=yellow>Friendship</color> by giving traders more than they ask for in value. " +
				"With enough friendship, traders permanently sell you items at lower prices.";
			tooltip = "Learn to trade resources";
		}
		else if (index == 9) {
			title = "Scavenging Tents";
			body = bodyRaw = "Tents let you send settlers out on missions and return with valuables.\n\n" +
				"1. The more settlers you have, the faster and safer it is. You also have better chance of loot.\n" +
				"2. Upgrade the tent to allow more settlers to be sent at once. This makes missions easier.\n" +
				"3. Harder missions require better settlers. Equip settlers or learn traits to improve your settlers' stats for dangerous missions.";
			tooltip = "Learn to send settlers on missions";
		}

		// Equips
		else if (index == 10) {
			title = "Equipment";
			body = bodyRaw = "Settlers have stats that can be increased by wearing equipment. This makes a settler better at certain tasks.\n" +
			"Equipment can be crafted at the <color=yellow>Forge</color> once you have a <i>Town Hall</i>.\n\n" +
			"1. Open the Characters Panel ('{0}')\n" +
			"2. Press the '+' button under the equips column.\n" +
			"3. Equipment you own are shown on the right. Click any item to equip it on the selected settler.\n" +
			"4. Equipped items are shown on the left, and can be un-equipped by clicking on them.";
			tooltip = "Learn to equip settlers";
			LocalizeTitleBodyTooltip(index);
			// {0} becomes the character panel key as it is bound when AssignText runs.
			body = string.Format(bodyRaw, SaveLoad.shortcutKeys.characterPanelKey);
		}
		else if (index == 12) {
			// Entries 12 and 13 have no English text here, so without localization they show no
			// text.
			LocalizeTitleBodyTooltip(index);
			// {0} and {1} get the names LoadBuildingStrings returns for these building ids, each
			// wrapped in a yellow color tag.
			body = string.Format(bodyRaw, "<color=yellow>" + LoadBuildingStrings.GetBuildingName(185) + "</color>", "<color=yellow>"+LoadBuildingStrings.GetBuildingName(187) + "</color>");	
		}
		else if (index == 13) {
			LocalizeTitleBodyTooltip(index);
			body = string.Format(bodyRaw, "<color=yellow>" + LoadBuildingStrings.GetBuildingName(198) + "</color>", "<color=yellow>" +LoadBuildingStrings.GetBuildingName(200) + "</color>");
		}

		// For branches that already localized, this call does nothing because of the flag. For the
		// rest, it replaces the English text with the translation when localization is on.
		LocalizeTitleBodyTooltip(index);
		gbb.title = gbb.text.text = this.title;		
		gbb.bodyRaw = this.bodyRaw;
		// Turns the &#39; entity back into an apostrophe and newlines into <br> tags. bodyRaw is
		// stored without that conversion.
		gbb.body = this.body.Replace("&#39;", "'").Replace("\n", "<br>");
		// The tooltip goes both to the button and to its popup's body.
		gbb.tooltip = gbb.popupScript.body = this.tooltip;
	}

	/// <summary>
	/// With localization off this does nothing, and the English text set by AssignText stays.
	/// </summary>
	private void LocalizeTitleBodyTooltip(int guideButtonIndex) {
		if (Game.useLocalization && !hasGuidebookBtnBeenLocalized) {
			this.title = LoadGuidebookStrings.GetTitle(guideButtonIndex);
			body = bodyRaw = LoadGuidebookStrings.GetBody(guideButtonIndex);
			tooltip = LoadGuidebookStrings.GetTooltip(guideButtonIndex);
			hasGuidebookBtnBeenLocalized = true;
		}
	}

	public void SelectTab(int index) {
		this.tabButtons.OpenTab(index);
	}

	public void OpenGuidebookTab() {
		SelectTab(0);
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Tab 1 is the wiki. SetAsLastSibling moves the panel to the end of its parent's children, so
	/// it draws above its siblings.
	/// </summary>
	public void OpenWikiTab() {
		SelectTab(1);
		gameObject.SetActive(true);
		this.transform.SetAsLastSibling();
	}

	public void Toggle() {
		if (gameObject.activeSelf) {
			gameObject.SetActive(false);
		}
		else {
			gameObject.SetActive(true);
			this.transform.SetAsLastSibling();
			// In case the player finds a new building, activate that button.
			updateButtonVisibility();
		}
	}

	public void Display(int index) {
		OpenGuidebookTab();
		gameObject.SetActive(true);
		transform.SetAsLastSibling();

		// Disable the yellow exclamation mark for it.
		Game.current.guidebookSeen[index] = true;
		// Refreshing after this step is what removes the exclamation mark from the button.
		Game.current.guidebookActiveIndexes.Remove(index);
		updateButtonVisibility();

		// Set the text
		this.videoPlayer.source = VideoSource.VideoClip;
        this.videoPlayer.clip = videos[index];
        // A black tint stands in for the picture when there is no clip to play.
        this.rawImage.color = this.videoPlayer.clip == null ? Color.black : Color.white;
        if(this.videoPlayer.clip == null && Application.isEditor) Debug.LogError("videoClip[" + index + "] is null: " + videoNames[index] + ".mp4");

		// The title and body come from the text AssignText stored on the button during Initialize;
		// they are not rebuilt here.
		GuidebookButton gbb = GetGuidebookButton(index);
		this.titleText.text = gbb.title;
		this.bodyText.text = gbb.body;
	}
}
