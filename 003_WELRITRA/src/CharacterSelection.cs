/*
 * Drives the character customization panel in the main menu, the character select scene and the
 * game scene. The private *Temp fields hold the choices being edited: each Set* call applies its
 * index to all PlayerSkins as a preview and records it, and UpdateUI reflects the fields back as
 * highlighted ColorButtons. Confirming checks the name, trait and outfit. ActuallyConfirm then
 * writes the fields to SaveLoad.settings for multiplayer or to Game.current for single player,
 * applies trait side effects, and starts the game or closes the panel. Awake and Start choose the
 * buttons, listeners and starting values by scene.
 */
using System.Collections;
using System.Collections.Generic;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CharacterSelection : MonoBehaviour
{
    /// <summary>
    /// Callback type for onChangedCharacterConfirmed. It is raised after a confirmed change is
    /// written and before the game starts or the panel closes.
    /// </summary>
    public delegate void OnChangedCharacterConfirmed();

    public bool hasSandboxSettings = true;
    /// <summary>
    /// Set in Awake. ColorButton and CharSelectScene reach this panel through it.
    /// </summary>
    public static CharacterSelection instance;
    public PublicOrPrivateRoomPopup publicOrPrivateRoomPopup;
    [Header("Characters")] public PlayerSkin[] playerSkins;
    [Header("UI")] public TMP_InputField playerInputField;
    public Button genderButton;
    public TextMeshProUGUI bodyText;
    public TextMeshProUGUI genderText;
    public TextMeshProUGUI pronounsText;
    public Button nextButton;
    public Button confirmButton;
    public Button backButton;
    public OutfitSelection outfitSelection;
    [Header("Panels")] public RectTransform panel;
    public GameObject charSelectPanel;
    public GameObject hairPanel;
    public GameObject clothEyeMouthAccessoryGroup;
    [Header("ColorButtons")] public ColorButtons colorButtonsSkin;
    public ColorButtons colorButtonsCloth;
    public ColorButtons colorButtonsEye;
    public ColorButtons colorButtonsMouth;
    public ColorButtons colorButtonsHairColor;
    public ColorButtons colorButtonsHairType;

    public LocalizedString[] genderStrings = new LocalizedString[2];
    public LocalizedString[] pronounStrings = new LocalizedString[4];
    /// <summary>
    /// Start resizes these to the localized arrays' lengths and fills them. genderTemp and
    /// pronounTemp index into them.
    /// </summary>
    private string[] pronouns = new string[4];
    private string[] genders = new string[2];
    private int pronounTemp;
    private int eyeTemp;
    private int mouthTemp;
    private int genderTemp;
    private int playerColorTemp;
    private int hairColorTemp;
    private int hairTypeTemp;
    private int skinColorTemp;
    public int playerAccessoryTemp;
    /// <summary>
    /// Starts at minTrait. 1020 is also what SetToDefault shows when no trait is stored, and
    /// ActuallyConfirm never saves it.
    /// </summary>
    private int currentTrait = 1020;
    private int minTrait = 1020;
    [Header("Traits")] public Image traitIcon;
    public Image traitPanelBlackBg;
    public TextMeshProUGUI traitNameText;
    public TextMeshProUGUI traitDescText;
    public TextMeshProUGUI traitsDoNothingText;
    public GameObject ngpInfoPanel;
    public GameObject lockedTraitRect;
    public TMP_Text researchLockedText;
    public LocalizedString researchXtoUnlock;
    public GameObject obtainedTraitRect;
    private bool isCurrentPlayerTraitLocked;
    private bool hasObtainedCurrentTrait;
    [Header("Sandbox")] public SandboxUI sandboxUI;
    public Canvas sandboxCanvas;
    [Header("Read Only")] public bool hasStartedSinglePlayerGame;

    public OnChangedCharacterConfirmed onChangedCharacterConfirmed;
    public bool isMale => genderTemp == 0;

    /// <summary>
    /// Upper bound for trait cycling: 1031 normally, or 1060 when gameData.hasNewGamePlus is set.
    /// </summary>
    private int maxTrait => Main.instance.gameData.hasNewGamePlus ? 1060 : 1031;
    public bool isOpen => gameObject.activeSelf;

    private void Awake()
    {
        instance = this;

        // Next leads on to the sandbox settings and appears only in the main menu with sandbox
        // settings enabled. Confirm appears in the game and character select scenes, or wherever
        // there are no sandbox settings.
        nextButton.gameObject.SetActive(Scenes.isMainMenu && hasSandboxSettings);
        confirmButton.gameObject.SetActive(Scenes.isGameScene || Scenes.isCharSelectScene || !hasSandboxSettings);

        if (Scenes.isCharSelectScene)
        {
            backButton.gameObject.SetActive(false);
            // The true argument lets GetComponentInParent find the Character even when its object
            // is inactive, so skins on hidden characters are initialized too.
            foreach (PlayerSkin playerSkin in playerSkins)
                playerSkin.GetComponentInParent<Character>(true).transformIntoChick.Initialize();
        }
        else if (Scenes.isMainMenu)
        {
            // In the main menu the sandbox panel's own Back and Confirm buttons route here, so
            // confirming from the sandbox runs the same checks as this panel's Confirm.
            sandboxUI.backButton.onClick.AddListener(ClickedSandboxBackButton);
            sandboxUI.confirmButton.onClick.AddListener(ClickedConfirmButton);
        }
        else if (Scenes.isGameScene)
        {
            traitPanelBlackBg.gameObject.SetActive(false);
        }

        hairPanel.SetActive(Main.instance.gameData.hasHairCustomization);

        nextButton.onClick.AddListener(ClickedNextButton);
        confirmButton.onClick.AddListener(ClickedConfirmButton);
        backButton.onClick.AddListener(ClickedBackButton);
    }

    private void OnEnable()
    {
        // OnEnable runs before Start, so the main menu path defers to a coroutine. By the end of
        // the frame Start has filled the genders and pronouns arrays that UpdateUI indexes.
        if (Scenes.isMainMenu)
        {
            StartCoroutine(UpdateUICR());
            return;
        }

        // Outside the main menu the name field shows the current save's name, so Game.current must
        // exist here.
        playerInputField.text = Game.current.savefileName;
    }

    private IEnumerator UpdateUICR()
    {
        yield return new WaitForEndOfFrame();

        // Because this runs after Start, in multiplayer the saved settings override whatever Start
        // loaded from the latest savefile.
        if (MainMenu.instance.isIntendingToPlayMultiplayer)
        {
            SetSkin(SaveLoad.settings.skinColor);
            SetEyes(SaveLoad.settings.eye);
            SetMouth(SaveLoad.settings.mouth);
            SetCloth(SaveLoad.settings.playerColor);
            SetHairColor(SaveLoad.settings.hairColor);
            SetHairType(SaveLoad.settings.hairType);
        }

        UpdateUI();
    }

    private void Start()
    {
        genders = new string[genderStrings.Length];
        pronouns = new string[pronounStrings.Length];

        for (var i = 0; i < genderStrings.Length; ++i) genders[i] = genderStrings[i].GetLocalizedString();

        for (var i = 0; i < pronounStrings.Length; ++i) pronouns[i] = pronounStrings[i].GetLocalizedString();

        if (Scenes.isCharSelectScene)
        {
            SetPlayerCustomizationToThisGame(Game.current);
        }
        else if (Scenes.isMainMenu)
        {
            // In the main menu the most recent save is shown if there is one. Otherwise the panel
            // shows trait 1020 and fixed defaults, skipping skin, face and cloth in multiplayer
            // because UpdateUICR applies the saved settings at the end of the frame.
            var g = SavefileManager.GetLatestSavefile();
            if (g != null) SetPlayerCustomizationToThisGame(g);
            else
            {
                setTrait(currentTrait);

                if (!MainMenu.instance.isIntendingToPlayMultiplayer)
                {
                    SetSkin(2);
                    SetEyes(0);
                    SetMouth(0);
                    SetCloth(0);
                }

                if (Main.instance.gameData.hasHairCustomization)
                {
                    SetHairColor(0);
                    SetHairType(0);
                }
            }
        }
        else
        {
            // In the game scene the panel starts from the values already committed for this game
            // or session.
            SetToDefault();
        }

        UpdateUI();

        if (Scenes.isGameScene || Scenes.isCharSelectScene)
        {
            genderButton.gameObject.SetActive(false);
            playerInputField.gameObject.SetActive(false);
            // Removes the literal "Name" from the label, since the name field is hidden in these
            // scenes.
            bodyText.text = bodyText.text.Replace("Name", "");
        }
    }

    /// <summary>
    /// Applies a save's appearance to the preview, showing only its first stored trait. Gender is
    /// set by toggling, which yields gender 1 only while genderTemp is still 0.
    /// </summary>
    private void SetPlayerCustomizationToThisGame(Game g)
    {
        SetSkin(g.skinColor);
        SetEyes(g.eye);
        SetMouth(g.mouth);
        SetCloth(g.playerColor);
        SetHairColor(g.hairColor);
        SetHairType(g.hairType);
        if (g.traits.Count > 0)
            currentTrait = g.traits[0];
        setTrait(currentTrait);
        if (g.gender == 1) ClickedGenderButton();
    }

    /// <summary>
    /// Highlights, in each ColorButtons group, the button whose index equals the stored choice. The
    /// gender and pronoun arrays must already be localized.
    /// </summary>
    private void UpdateUI()
    {
        colorButtonsSkin.Select(skinColorTemp);
        colorButtonsCloth.Select(playerColorTemp);
        colorButtonsHairColor.Select(hairColorTemp);
        colorButtonsHairType.Select(hairTypeTemp);
        colorButtonsEye.Select(eyeTemp);
        colorButtonsMouth.Select(mouthTemp);
        genderText.text = genders[genderTemp];
        pronounsText.text = pronouns[pronounTemp];
    }

    public void Open()
    {
        // Only the game scene has a Toolbox. There the camera zooms in, any interaction stops, and
        // the player turns to face the camera; for example, camera yaw 30 gives player yaw 210.
        if (Toolbox.instance)
        {
            Toolbox.instance.mouseOrbitImproved.SetZoomDistance(2, .3f);

            if (Toolbox.instance.player.character.isInteracting)
                Toolbox.instance.player.character.StopInteracting();

            var eulerAngles = Toolbox.instance.player.transform.eulerAngles;
            eulerAngles.y = Camera.main.transform.eulerAngles.y + 180;
            Toolbox.instance.player.transform.eulerAngles = eulerAngles;
        }

        UpdateUI();
        gameObject.SetActive(true);
    }

    public void ClickedGenderButton()
    {
        // Toggles between 0 and 1 and flips the active state of every skin's parent. This swaps
        // which skins are visible, provided one set starts active and the other inactive.
        genderTemp = genderTemp != 0 ? 0 : 1;

        genderText.text = genders[genderTemp];

        foreach (var playerSkin in playerSkins)
            playerSkin.transform.parent.gameObject.SetActive(!playerSkin.transform.parent.gameObject.activeSelf);
    }

    public void PrevPronoun()
    {
        // Wraps at both ends: with four pronouns, 0 goes to 3 here and 3 goes to 0 in NextPronoun.
        pronounTemp--;
        if (pronounTemp < 0)
            pronounTemp = pronouns.Length - 1;
        SetPronoun();
    }

    public void NextPronoun()
    {
        pronounTemp++;
        if (pronounTemp >= pronouns.Length)
            pronounTemp = 0;
        SetPronoun();
    }

    private void SetPronoun()
    {
        pronounsText.text = pronouns[pronounTemp];
    }

    /// <summary>
    /// The index is passed to every skin without any range check in this method.
    /// </summary>
    public void SetSkin(int skinIndex)
    {
        foreach (var playerSkin in playerSkins)
            playerSkin.SetSkinColor(skinIndex);

        skinColorTemp = skinIndex;
    }

    public void SetHairColor(int index)
    {
        foreach (var playerSkin in playerSkins)
            playerSkin.SetHairColor(index);

        hairColorTemp = index;
    }

    public void SetHairType(int index)
    {
        foreach (var playerSkin in playerSkins)
            playerSkin.SetHairType(index);

        hairTypeTemp = index;
    }

    public void SetEyes(int faceIndex)
    {
        foreach (var playerSkin in playerSkins)
            playerSkin.SetEye(faceIndex);

        eyeTemp = faceIndex;
    }

    public void SetMouth(int faceIndex)
    {
        foreach (var playerSkin in playerSkins)
            playerSkin.SetMouth(faceIndex);

        mouthTemp = faceIndex;
    }

    public void prevTrait()
    {
        // With new game plus (max 1060), 1040 steps to 1039, which jumps to 1031, so 1032 to 1039
        // are never shown. Without it, 1020 wraps to 1031 and 1039 is never reached.
        currentTrait = currentTrait == minTrait
            ? maxTrait
            : currentTrait - 1;

        // Skip over empty slots.
        if (currentTrait == 1039)
            currentTrait = 1031;

        setTrait(currentTrait);
    }

    public void ClickedTraitsButton()
    {
        // The wrap happens before the skip. Without new game plus, 1031 steps to 1032, which
        // exceeds max 1031 and wraps to 1020. With it, 1032 jumps to 1040.
        currentTrait++;

        if (currentTrait > maxTrait)
            currentTrait = minTrait;

        // Skip over empty slots.
        if (currentTrait == 1032)
            currentTrait = 1040;

        setTrait(currentTrait);
    }

    public void setTrait(int _currentTrait)
    {
        // An out-of-range id is clamped to the nearest bound and logged rather than rejected; for
        // example, a saved 1045 becomes 1031 when max is 1031.
        if (_currentTrait < minTrait || _currentTrait > maxTrait)
        {
            _currentTrait = Mathf.Clamp(_currentTrait, minTrait, maxTrait);

            Debug.LogWarning(
                $"CharacterSelection.cs: In Main Menu, the player character has a trait of '{_currentTrait}', but it needs to be in between '{minTrait}' and '{maxTrait}'. Clamping this value.");
        }

        currentTrait = _currentTrait;
        var trait = TraitManager.instance.getTrait(currentTrait);
        traitNameText.text = trait.name;
        traitDescText.text = trait.desc;
        traitIcon.sprite = trait.icon;

        // A trait is locked only if it needs research and that research's level in the saved
        // settings is 0. The level array is indexed by the ResearchType value.
        isCurrentPlayerTraitLocked =
            trait.requiredResearch != ResearchType.None &&
            SaveLoad.settings.researchLevels[(int)trait.requiredResearch] == 0;

        traitPanelBlackBg.color = isCurrentPlayerTraitLocked
            ? new Color(.25f, 0, 0, 0.8f)
            : new Color(0, 0, 0, 0.8f);

        lockedTraitRect.gameObject.SetActive(isCurrentPlayerTraitLocked);
        // The unlock text is formatted for every trait but is seen only while lockedTraitRect is
        // active.
        researchLockedText.text = string.Format(researchXtoUnlock.GetLocalizedString(),
            LoadResearchStrings.GetResearchName((int)trait.requiredResearch));

        // Game.current can be null in the main menu, and then no trait counts as obtained.
        hasObtainedCurrentTrait = Game.current != null && Game.current.HasTrait(trait.traitType);
        obtainedTraitRect.gameObject.SetActive(hasObtainedCurrentTrait);

        // Hides 'This trait does nothing.' on character selection depending on the trait.
        traitsDoNothingText.gameObject.SetActive(Scenes.isMainMenuOrCharSelect &&
                                                 trait.traitType != TraitType.NONE &&
                                                 (int)trait.traitType < 1040);
    }

    public void SetCloth(int index)
    {
        playerColorTemp = index;
        foreach (var playerSkin in playerSkins)
            playerSkin.SetClothingColor(playerColorTemp);
    }

    public void ClickedSandboxBackButton()
    {
        // Both objects are toggled, so each click swaps between the sandbox canvas and the
        // character panel.
        sandboxCanvas.gameObject.SetActive(!sandboxCanvas.gameObject.activeSelf);
        charSelectPanel.SetActive(!charSelectPanel.activeSelf);
    }

    public void ClickedNextButton()
    {
        // Runs the same name and trait checks as ClickedConfirmButton, without the outfit check,
        // before moving on to the sandbox settings.
        if (playerInputField.text == "")
        {
            MessageScript.instance.DisplayMessageWithKey("Error: Name is blank", "", "", 2f);
            return;
        }

        if (isCurrentPlayerTraitLocked)
        {
            MessageScript.instance.DisplayMessageWithKey("Selected trait is locked.", "", "", 2f);
            return;
        }

        sandboxCanvas.gameObject.SetActive(true);
        charSelectPanel.SetActive(false);
    }

    public void ClickedConfirmButton()
    {
        // Checks run in the order name, trait lock, outfit lock. The first failure shows its
        // message and stops.
        if (playerInputField.text == "")
        {
            MessageScript.instance.DisplayMessageWithKey("Error: Name is blank", "", "", 2f);
            return;
        }

        if (isCurrentPlayerTraitLocked)
        {
            MessageScript.instance.DisplayMessageWithKey("Selected trait is locked.", "", "", 2f);
            return;
        }

        if (outfitSelection.isSelectedOutfitLocked)
        {
            MessageScript.instance.DisplayMessageWithKey("Selected outfit is locked.", "", "", 2f);
            return;
        }

        // In the character select scene, choosing a trait the current game already has opens popup
        // 64 first. The change is confirmed only from that popup's callback.
        if (hasObtainedCurrentTrait && traitPanelBlackBg.gameObject.activeSelf && Scenes.isCharSelectScene)
        {
            PopupBox.instance.OpenPopup(64, null, ActuallyConfirm, null);
            return;
        }

        ActuallyConfirm();
    }

    private void ActuallyConfirm()
    {
        // In the main menu, multiplayer comes from the menu's intent; in the game scene it comes
        // from Photon's offline mode. The character select scene stays single player and calls
        // CreateNewGamePlus before any field is written to Game.current.
        var isMultiplayer = false;
        if (Scenes.isMainMenu) isMultiplayer = MainMenu.instance.isIntendingToPlayMultiplayer;
        if (Scenes.isGameScene) isMultiplayer = !PhotonNetwork.OfflineMode;
        if (Scenes.isCharSelectScene) NewGamePlus.CreateNewGamePlus();

        if (isMultiplayer)
        {
            SaveLoad.settings.gender = genderTemp;
            SaveLoad.settings.pronoun = pronounTemp;
            SaveLoad.settings.playerColor = playerColorTemp;
            SaveLoad.settings.skinColor = skinColorTemp;
            SaveLoad.settings.hairColor = hairColorTemp;
            SaveLoad.settings.hairType = hairTypeTemp;
            SaveLoad.settings.eye = eyeTemp;
            SaveLoad.settings.mouth = mouthTemp;
            SaveLoad.settings.playerAccessory = playerAccessoryTemp;
            // The settings trait list is replaced, so it holds at most one trait afterwards.
            SaveLoad.settings.traits = new List<int>();

            if (currentTrait != 1020)
                SaveLoad.settings.traits.Add(currentTrait);

            SaveLoad.saveSettings();
        }
        else
        {
            if (Scenes.isMainMenu)
            {
                // A new game is made only from the main menu, with sandbox data from the SandboxUI
                // and an empty trait list. In other scenes the existing traits are kept and the
                // chosen one is appended.
                SaveLoad.CreateNewGame(9999);
                if (Game.current == null) Game.current = new Game();
                Game.current.sandboxData = SandboxUI.instance.sandboxData;
                Game.current.traits = new List<int>();
            }

            Game.current.gender = genderTemp;
            Game.current.pronoun = pronounTemp;
            Game.current.playerColor = playerColorTemp;
            Game.current.skinColor = skinColorTemp;
            Game.current.hairColor = hairColorTemp;
            Game.current.hairType = hairTypeTemp;
            Game.current.eye = eyeTemp;
            Game.current.mouth = mouthTemp;
            Game.current.playerAccessory = playerAccessoryTemp;
            // The save name comes from the PlayerName preference, not from playerInputField.
            Game.current.fileName = Game.current.savefileName = PlayerPrefs.GetString("PlayerName");

            if (currentTrait != 1020)
                Game.current.traits.Add(currentTrait);
        }

        // Trait effects run after the trait list is written, so HasTrait sees the new choice. In
        // the multiplayer path the choice went to settings, so these checks read Game.current's
        // own list.
        if (Game.current != null)
        {
            if (Game.current.HasTrait(TraitType.FOODIE))
                Game.current.sandboxData.hungerThirstRestDepletionRatePlayerPercent = 10;

            if (Game.current.HasTrait(TraitType.CHARITY))
                Game.current.sandboxData.canKickSettlers = true;

            if (Game.current.HasTrait(TraitType.RETRIEVER))
                Game.current.hasBoughtGoldenRetrieverFromFarmer = true;

            if (Game.current.HasTrait(TraitType.RAPTOR))
                Game.current.birdPetsUnlocked[2] = true;

            if (Game.current.HasTrait(TraitType.BANANA))
                if (!Game.current.hasScraps && !Game.current.builtBoatyard)
                {
                    // Outside the game scene there is no Toolbox; the flag alone shows the scraps
                    // when the game scene's StoryObjects initialize.
                    if (Toolbox.instance)
                        Toolbox.instance.storyObjects.GainScraps();
                    else
                        Game.current.hasScraps = true;
                }
        }

        // Listeners run once all data is written, before the scene changes or the panel closes.
        onChangedCharacterConfirmed?.Invoke();

        if (Scenes.isMainMenuOrCharSelect)
        {
            StartGame();
            return;
        }

        // Only the game scene reaches this point: it takes a new portrait, then hides the panel.
        if (Scenes.isGameScene)
            TakePortrait.instance.Activate();

        Close();
    }

    public void ClickedBackButton()
    {
        // Back in the game scene discards the edits. SetToDefault resets only the fields and the
        // trait display, not the preview skins, so the player character's appearance is reloaded
        // separately before closing.
        if (Scenes.isGameScene)
        {
            SetToDefault();
            Toolbox.instance.player.character.LoadAppearance(true);
            Close();
            return;
        }

        if (Scenes.isMainMenu)
            MainMenu.instance.ClickedBackButton();
    }

    private void SetToDefault()
    {
        // Offline play reads the committed values from Game.current and online play from
        // SaveLoad.settings. Either way the first stored trait is shown, or 1020 when none is
        // stored.
        if (PhotonNetwork.OfflineMode)
        {
            genderTemp = Game.current.gender;
            pronounTemp = Game.current.pronoun;
            playerColorTemp = Game.current.playerColor;
            skinColorTemp = Game.current.skinColor;
            hairColorTemp = Game.current.hairColor;
            hairTypeTemp = Game.current.hairType;
            eyeTemp = Game.current.eye;
            mouthTemp = Game.current.mouth;
            playerAccessoryTemp = Game.current.playerAccessory;
            if (Game.current.traits.Count > 0)
            {
                setTrait(Game.current.traits[0]);
                return;
            }

            setTrait(1020);
        }
        else
        {
            genderTemp = SaveLoad.settings.gender;
            pronounTemp = SaveLoad.settings.pronoun;
            playerColorTemp = SaveLoad.settings.playerColor;
            skinColorTemp = SaveLoad.settings.skinColor;
            hairColorTemp = SaveLoad.settings.hairColor;
            hairTypeTemp = SaveLoad.settings.hairType;
            eyeTemp = SaveLoad.settings.eye;
            mouthTemp = SaveLoad.settings.mouth;
            playerAccessoryTemp = SaveLoad.settings.playerAccessory;
            if (SaveLoad.settings.traits.Count > 0)
            {
                setTrait(SaveLoad.settings.traits[0]);
                return;
            }

            setTrait(1020);
        }
    }

    private void Close()
    {
        gameObject.SetActive(false);
    }

    private void StartGame()
    {
        // A multiplayer start from the main menu opens the room popup instead of loading a scene.
        // Otherwise the Cutscene scene is loaded and hasStartedSinglePlayerGame is set.
        if (Scenes.isMainMenu && MainMenu.instance.isIntendingToPlayMultiplayer)
        {
            publicOrPrivateRoomPopup.Open();
            return;
        }

        SceneManager.LoadScene("Cutscene");
        hasStartedSinglePlayerGame = true;
    }
}
