/*
 * Runs the character-creation screen, letting the player pick skin, accessory and cannon variants
 * and enter a name. It can be used in the main menu or inside the game scene. Each arrow button
 * steps the main TurtleSkin and, if assigned, the underwater TurtleSkin the same way, then
 * refreshes the labels. In the main menu the screen has two pages: page 0 shows "Next" and page 1
 * shows "Begin", and each page uses a different MainMenu camera. In the game scene there is one
 * confirm step, and the choices are copied into Game.current and announced through
 * onChangeNameOrSkin.
 */
using UnityEngine;
using Cinemachine;
using UnityEngine.UI;
using TMPro;

public class CharSelectUI : MonoBehaviour {
    [Header("Child UI")]
    public TMP_InputField nameInputField;
    public TMP_Text titleText;
    public TMP_Text typeText;
    public TMP_Text skinText;
    public TMP_Text eyeText;
	public TMP_Text cannonText;
    public Button prevGenderBtn;
    public Button nextGenderBtn;
    public Button prevBtn;
    public Button nextBtn;
    public Button prevEyeBtn;
    public Button nextEyeBtn;
	public Button prevCannonBtn;
	public Button nextCannonBtn;
	public Button beginBtn;
    public Button backBtn;
    public GameObject lockPanel;
	public PopupScript cannonBlocker;
    public TurtleSkin turtleSkin;
    public TurtleSkin turtleSkinUnderwater;
    /// <summary>
    /// Page index: 0 is the first main-menu step and 1 is the second; only Begin and Back change
    /// it.
    /// </summary>
    private int page = 0;

    [Header("World objects")]
    public CinemachineVirtualCamera vcam;

    /// <summary>
    /// Raised after the current choices are written to Game.current, whether by a page refresh in
    /// the game scene or by Begin.
    /// </summary>
    public delegate void OnChangeNameOrSkin();
    public OnChangeNameOrSkin onChangeNameOrSkin;

    void Awake() {
        prevBtn.onClick.AddListener(PrevSkin);
        nextBtn.onClick.AddListener(NextSkin);
        prevEyeBtn.onClick.AddListener(PrevAccessory);
        nextEyeBtn.onClick.AddListener(NextAccessory);
        prevCannonBtn.onClick.AddListener(PrevCannon);
        nextCannonBtn.onClick.AddListener(NextCannon);
        beginBtn.onClick.AddListener(Begin);
        backBtn.onClick.AddListener(Back);

        // SetTextWithoutNotify fills in the saved name without firing the input field's change
        // listeners.
        if (Game.current != null) {
            nameInputField.SetTextWithoutNotify(Game.current.playerName);
        }
    }

    // Start is called before the first frame update
    void Start() {
        if (turtleSkinUnderwater != null) {
            // Called directly here so the underwater model is set up before UpdatePage refreshes
            // the visuals.
            turtleSkinUnderwater.Start();
        }
        UpdatePage();

        if (Scenes.isMainMenu) {
            FindAnyObjectByType<MenuSkyboxController>().SetSkybox(0);
        }

        if (Scenes.isGameScene) {
            // The blocker is checked again every time a spell levels up, so it hides as soon as
            // the cannon skill reaches level 1.
            Perks.instance.onLevelUpSpell += SetCannonBlockerActiveSelf;
            SetCannonBlockerActiveSelf();
			string cannonskillName = Perks.instance.GetPerk(SkillId.Cannon).name;
			cannonBlocker.body = string.Format(LoadMessageStrings.GetKey("Level up {0} to unlock!"), cannonskillName);
        }
    }

    void SetCannonBlockerActiveSelf() {
        // The blocker covers the cannon picker only while the cannon skill level is 0.
        cannonBlocker.gameObject.SetActive(Perks.instance.GetSkillLevel(SkillId.Cannon) == 0);
    }

    public void UpdatePage() {
        // The title only shows on page 1.
        titleText.gameObject.SetActive(page == 1);

        if (Scenes.isMainMenu) {
            if (page == 0) {
                MainMenu.instance.SetCamera(1);
            }
            else {
                MainMenu.instance.SetCamera(0);
            }
            beginBtn.GetComponentInChildren<TMP_Text>().text = page == 0 ? LoadGeneralStrings.GetKey("Next") : LoadGeneralStrings.GetKey("Begin");
        }
        else {
            beginBtn.GetComponentInChildren<TMP_Text>().text = LoadGeneralStrings.GetKey("Confirm");
            backBtn.gameObject.SetActive(false);
            // Outside the main menu, every page refresh writes the current choices straight into
            // the save.
            SaveCustomizationToSavefile();
        }

        UpdateUI();
    }

    void PrevSkin() {
        turtleSkin.PrevSkin();
        turtleSkinUnderwater?.PrevSkin();
        UpdateUI();
    }

    void NextSkin() {
        turtleSkin.NextSkin();
        turtleSkinUnderwater?.NextSkin();
        UpdateUI();
    }

    void PrevAccessory() {
        turtleSkin.PrevAccessory();
        turtleSkinUnderwater?.PrevAccessory();
        UpdateUI();
    }

    void NextAccessory() {
        turtleSkin.NextAccessory();
        turtleSkinUnderwater?.NextAccessory();
        UpdateUI();
    }

	void PrevCannon() {
		turtleSkin.PrevCannon();
		turtleSkinUnderwater?.PrevCannon();
		UpdateUI();
	}

	void NextCannon() {
		turtleSkin.NextCannon();
		turtleSkinUnderwater?.NextCannon();
		UpdateUI();
	}

    void UpdateUI() {
        turtleSkin.UpdateVisuals();
        // The indices are zero-based but shown one-based, so currColor 0 reads "Skin #1".
        skinText.text = LoadGeneralStrings.GetKey("Skin") + " #" + (turtleSkin.currColor + 1);
        eyeText.text = LoadGeneralStrings.GetKey("Accessories") + " #" + (turtleSkin.currAccessory + 1);
		cannonText.text = LoadPerkStrings.GetName((int)SkillId.Cannon) + " #" + (turtleSkin.currCannon + 1);
	}

    void Begin() {
        // On the main menu's first page, Begin only moves to page 1 and saves nothing yet.
        if (Scenes.isMainMenu && page == 0) {
            page = 1;
            UpdatePage();
            return;
        }
        if (Scenes.isMainMenu) {
            SaveLoad.CreateNewGame(9999);
            CanvasGlobal.instance.TransitionToLoadingOrGameScene();
        }
        else {
            gameObject.SetActive(false);
        }

        // Runs after both branches, so on the main menu the choices are written to Game.current
        // after CreateNewGame has run.
        SaveCustomizationToSavefile();
    }

    void SaveCustomizationToSavefile() {
        Game.current.skinIndex = turtleSkin.currColor;
        Game.current.accessoryIndex = turtleSkin.currAccessory;
        Game.current.cannonIndex = turtleSkin.currCannon;
        Game.current.playerName = nameInputField.text;
        
        onChangeNameOrSkin?.Invoke();
    }

    void Back() {
        // Page 0 leaves to the main menu; page 1 steps back to page 0 and refreshes.
        if (page == 0) {
            MainMenu.instance.GoBackToMenu();
        }
        else if (page == 1) {
            page = page - 1;
            UpdatePage();
        }
    }
}
