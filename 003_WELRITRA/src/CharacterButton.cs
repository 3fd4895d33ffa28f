/*
 * Fills and runs one row of a character list, showing a living character, a dead settler or a
 * fisherman offered for recruitment. One of SetCharacter, SetDeadCharacter or
 * SetFishermanCharacter sets up the row, and each calls Initialize first. Initialize toggles the
 * alive-only controls and enables the component only for living characters, so the per-frame
 * Update runs only when a character is set. Update refreshes the state text, the assign button
 * colour, the stat bars and the building icon. Clicks select the character, open the equipment or
 * rename panels, or assign and unassign the character. The target is the building selected in the
 * game scene or the object selected in the boathouse scene, and chat notices are posted when
 * online.
 */
using System;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CharacterButton : MonoBehaviour
{
    public Image     image;
    public Image     characterIcon;
    public RawImage  characterIconRawImg;
    public Image     buildingIcon;
    public PopupScript buildingIconPopupScript;
    public Button    recruitButton;
    public Button    assignButton;
    public Button    renameButton;
    public Transform traitGroup;
    public Transform equipIconsGroup;
    public TraitIcon[]      traitIcons;
    public EquipIcon[]      equipIcons;
    public TextMeshProUGUI  nameText;
    public TextMeshProUGUI  stateText;
    public TextMeshProUGUI recruitButtonText;
    public TextMeshProUGUI assignButtonText;
    public OpenEquipWindowButton addEquipButton;
    public AddKewiTraitButton addKewiTraitButton;

    [Header("Character Sprites")]
    public Sprite    maleIcon;
    public Sprite    femaleIcon;
    public Sprite    botIcon;
    public Sprite    penguinIcon;
    public Sprite    skullIcon;
    public Sprite    transparentIcon;
    public Sprite    freeSprite;
    public StatBar[] statBars;

    [Header("Button Sprites")]
    public Sprite greenBtn;
    public Sprite blueBtn;
    public Sprite greyBtn;

    [Header("Assigned at runtime")]
    public Character     character;
    public DeadSettlerData deadSettlerData;
    bool isFishermanRecruitmentBtn;
    CharacterManager characterManager;

    /// <summary>
    /// The manager comes from the boathouse scene's own instance or from the shared toolbox,
    /// depending on the loaded scene, and every later selection and panel call goes through it.
    /// Listeners are added once here. The equip buttons are found with includeInactive true, so
    /// hidden ones are wired as well.
    /// </summary>
    void Awake()
    {
        characterManager = Scenes.isBoathouseScene ? Boathouse.instance.characterManager : Toolbox.instance.characterManager;
        GetComponent<Button>().onClick.AddListener(ClickedBtn);
        assignButton.onClick.AddListener(ClickedAssignButton);
        recruitButton.onClick.AddListener(ClickedRecruitButton);
        foreach (OpenEquipWindowButton equipBtn in equipIconsGroup.GetComponentsInChildren<OpenEquipWindowButton>(true))
            equipBtn.button.onClick.AddListener(ClickedAnyEquipButton);
        renameButton.onClick.AddListener(OpenRenamePanel);
    }

    void ClickedBtn()
    {
        // Bool to track if we should open the settlerPrioritiesContainer. 
        bool openPriorities = false; 

        // Dead and fisherman rows have no character to select.
        if (character == null)
            return;

        // Parrots go through SelectParrot and never set openPriorities; any other character is
        // selected through selectCharacter.
        if (character.CompareTag("Parrot"))
            characterManager.SelectParrot(character.GetComponent<Parrot>()); 
        else 
        {
            characterManager.selectCharacter(character, true); 
            openPriorities = true; 
        }

        // The else branch logs whenever either condition fails, which includes a parrot click
        // inside the game scene.
        if (Scenes.isGameScene && openPriorities)
        {
            characterManager.settlerPrioritiesContainer.Open(false); //We should keep both the characterManager's selectCharacter() and the settlerPriorities Close/Open. But it is better to explicitly have it here for consistency. 
        }
        else
        {
            Debug.Log("Not in GameScene. settlerPrioritiesContainer wont be opened.");
        }
    }

    void ClickedAnyEquipButton()
    {
        // Every OpenEquipWindowButton under equipIconsGroup routes here, so all equip slots open
        // the same panel for this row's character.
        EquipUI.instance.OpenPanel(character);
    }

    // Make it show the settler died
    public void SetDeadCharacter(DeadSettlerData deadSettlerData)
    {
        // character is cleared before Initialize(false), whose && never reads it when isAlive is
        // false. Initialize also disables the component, which stops Update, and Update reads
        // character without a null check.
        character = null;
        Initialize(false);
        this.deadSettlerData = deadSettlerData;
        characterIcon.sprite = skullIcon;
        nameText.text = deadSettlerData.name;
        // The fallback text is the enum name from ToString. Only Hunger, Thirst and Kicked are
        // replaced with localized wording. The first two are followed by the sprite of the missing
        // item, and Kicked is formatted with the current save file name.
        string causeOfDeathText = deadSettlerData.causeOfDeath.ToString();

        switch (deadSettlerData.causeOfDeath)
        {
            case ItemType.Hunger:
                causeOfDeathText = LoadMessageStrings.GetKey("Hunger") + " " + Item.GetSprite(ItemType.Food);
                break;
            case ItemType.Thirst:
                causeOfDeathText = LoadMessageStrings.GetKey("Thirst") + " " + Item.GetSprite(ItemType.Water);
                break;
            case ItemType.Kicked:
                causeOfDeathText = string.Format(LoadMessageStrings.GetKey("KickedByX"), Game.current.savefileName);
                break;
        }

        stateText.text = string.Format(LoadMessageStrings.GetKey("Cause of death:X"), causeOfDeathText)
            + "\n" + LoadMessageStrings.GetKey("Days survived") + ": " + deadSettlerData.daysSurvived;
        // Initialize has already filled these arrays from children if they were empty, so these
        // loops can hide every icon.
        for (int i = 0; i < traitIcons.Length; i++)
        {
            traitIcons[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < equipIcons.Length; i++)
        {
            equipIcons[i].gameObject.SetActive(false);
        }
    }

    public void SetFishermanCharacter(DeadSettlerData deadSettlerData)
    {
        character = null;
        Initialize(false);
        this.deadSettlerData = deadSettlerData;
        // This is set after Initialize, which resets the flag to false. While it is true,
        // ClickedAssignButton hands the click to the fishing village's dismiss handler instead of
        // assigning.
        isFishermanRecruitmentBtn = true;
        // The row's slot index comes from this GameObject's name through Toolbox.getIndex. The
        // icon is built from the first person in the matching boat.
        int spotIndex = Toolbox.getIndex(name);
        characterIcon.sprite = SpriteCache.instance.GetComponent<GetSettlerIcon>().GetSettlerAppearanceIcon(UIManager.instance.fishingVillageRecruitment.boats[spotIndex].persons[0].GetComponent<Character>());
        nameText.text = deadSettlerData.name;
        // Random.Range with int bounds excludes the upper bound, so the key suffix is 0, 1 or 2.
        stateText.text = LoadMessageStrings.GetKey($"FishermanRecruitState_{UnityEngine.Random.Range(0, 3)}");

        // Traits fill the icons in order and icons past the trait count are hidden; with 2 traits
        // and 4 icons, icons 0 and 1 show and 2 and 3 hide.
        for (int i = 0; i < traitIcons.Length; i++)
        {
            if (deadSettlerData.traits.Count > i)
            {
                traitIcons[i].Initialize(deadSettlerData.traits[i]);
            }
            else
            {
                traitIcons[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < equipIcons.Length; i++)
        {
            equipIcons[i].gameObject.SetActive(false); 
        }

        // Initialize(false) hid the assign button and left the recruit button off, so both are
        // turned back on here. The assign button is relabelled Dismiss and coloured blue.
        assignButton.gameObject.SetActive(true);
        recruitButton.gameObject.SetActive(true);
        recruitButtonText.text = LoadGeneralStrings.GetKey("Recruit");
        assignButtonText.text = LoadGeneralStrings.GetKey("Dismiss");
        assignButton.image.sprite = blueBtn;
    }

    void Initialize(bool isAlive)
    {
        // Disabling the component stops Update for dead and fisherman rows, which have no live
        // character.
        enabled = isAlive;
        // The && short-circuits, so character.isBird is read only when isAlive is true; dead and
        // fisherman rows reach this with character already null.
        assignButton.gameObject.SetActive(isAlive && !character.isBird);
        renameButton.gameObject.SetActive(isAlive);
        buildingIcon.gameObject.SetActive(isAlive);
        addEquipButton.gameObject.SetActive(isAlive);
        characterIcon.gameObject.SetActive(true);
        recruitButton.gameObject.SetActive(false);
        isFishermanRecruitmentBtn = false;

        // Arrays left empty in the inspector are filled from children on first use, and later
        // calls reuse them.
        if (statBars.Length == 0)
            statBars = GetComponentsInChildren<StatBar>();

        if (traitIcons == null || traitIcons.Length == 0)
            traitIcons = traitGroup.GetComponentsInChildren<TraitIcon>();

        if (equipIcons == null || equipIcons.Length == 0)
            equipIcons = equipIconsGroup.GetComponentsInChildren<EquipIcon>();

        if (isAlive == false)    // For dead settlers
        {
            foreach (StatBar statBar in statBars)
                statBar.gameObject.SetActive(false);
        }
    }

    public void SetCharacter(Character c)
    {
	    character = c;
	    Initialize (true);

        // Settlers get a generated appearance icon; every other character uses its own icon
        // sprite.
        if (c.isSettler)
            characterIcon.sprite = SpriteCache.instance.GetComponent<GetSettlerIcon>().GetSettlerAppearanceIcon(c);
        else
            characterIcon.sprite = c.icon;


        // Bar i shows statsToShow[i], and bars past that array are hidden. With 5 bars and 3
        // stats, bars 0 to 2 show and bars 3 and 4 hide. In the boathouse every bar is hidden.
        int i = 0;    // Stat bars
        foreach (var statBar in statBars)
        {
            if (Scenes.isBoathouseScene == false & i < Toolbox.instance.charactersPanel.statsToShow.Length)
            {
                statBars[i].Initialize(Toolbox.instance.charactersPanel.statsToShow[i]);
                statBar.gameObject.SetActive(true);
            }
            else
                statBar.gameObject.SetActive(false);
            i++;
        }

        // Outside the boathouse, traits and then equips fill their icons in order and the
        // remaining icons are hidden; in the boathouse all of them are hidden.
        for (int _i = 0; _i < traitIcons.Length; _i++)  // Trait icons
        {
            if (Scenes.isBoathouseScene == false && character.traits.Count > _i)
                traitIcons[_i].Initialize(character.traits[_i]);
            else
                traitIcons[_i].gameObject.SetActive(false);
        }

        for (int _i = 0; _i < equipIcons.Length; _i++) // Equip icons
        {
            if (Scenes.isBoathouseScene == false && character.equips.Count > _i)
                equipIcons[_i].SetItemData(character.equips[_i]);
            else
                equipIcons[_i].gameObject.SetActive(false);
        }

        // Initialize turned the add-equip button on for every living character. This hides it
        // again in the boathouse or when the character cannot wear equipment.
        if (Scenes.isBoathouseScene || !character.canWearEquipment)
            addEquipButton.gameObject.SetActive(false);

        // The Kewi trait button is passed the character's parrot reference to set its own
        // visibility.
        addKewiTraitButton.UpdateActiveSelf(c.parrot);
    }

    void OpenRenamePanel()
    {
        // Nothing opens when the manager has no character panel.
        if (characterManager.charPanel != null)
            characterManager.charPanel.renameSettlerPanel.Open(character);
    }

    /// <summary>
    /// This is true only outside the boathouse, when a building is selected whose island differs
    /// from the character's. A selected Rocket always yields false, so it never counts as a
    /// different island. In the boathouse scene this is always false.
    /// </summary>
    bool isCharacterOnDifferentIslandFromBuilding
    {
        get 
        {
            bool show = !Scenes.isBoathouseScene && (Toolbox.instance.buildingManager.selectedBuilding != null && character.island != Toolbox.instance.buildingManager.selectedBuilding.island);

            if (Toolbox.instance.buildingManager.selectedBuilding != null && Toolbox.instance.buildingManager.selectedBuilding.data.buildingType == BuildingType.Rocket)
                show = false;
            return show;
        }
    }

    void Update()
    {
        // State
        string state = "";
        // The checks run in priority order, so an injured character shows red even if it also has
        // a job. stateType records the chosen case on the character: 0 for injured, 1 for having a
        // job or walking to the assigned building, 2 for working and 3 for anything else.
        if (character.isInjured)
        {
	        state = "<color=red>" + LoadGeneralStrings.GetKey ("Injured") + "</color>";
            character.stateType = 0;    // red
        }
        else if (character.doJobs && character.doJobs.hasJob
            || (character.agentAi && character.agentAi.state == CharState.MovingToAssignedBuilding))
        {
            state = "<color=grey>" + character.getStateDisplayString() + "</color>";
            character.stateType = 1;
        }
        else if (character.isWorking)
        {
            state = "<color=#55aa55>" + character.getStateDisplayString() + "</color>";
            character.stateType = 2;
        }
        else
        {
            state = "<color=#a64254>" + character.getStateDisplayString() + "</color>";
            character.stateType = 3;
        }

        nameText.text  = character.displayName;
        stateText.text = state;

        // Turn on assign btn
        bool hasSelectedBuilding = false;
        bool characterIsAssigned = false;
        bool hasSelectedObjOfSameWorkerType = false;
        bool objCanAssignWorkers = false;
        // The boathouse reads PlaceObjects' selected object and the character's assigned prop. The
        // game scene reads the building manager's selected building and the assigned building.
        // Both branches set the same four flags used for the button sprite.
        if (Scenes.isBoathouseScene)
        {
            var selectedObj = PlaceObjects.instance.selectedObj;
            hasSelectedBuilding = PlaceObjects.instance.selectedObj != null;
            characterIsAssigned = character.assignedProp != null;
            hasSelectedObjOfSameWorkerType = selectedObj != null && selectedObj.workerType == character.characterType;
            objCanAssignWorkers = selectedObj != null && selectedObj.canAssignWorkers;

            if (character.assignedProp != null)
                assignButtonText.text = LoadGeneralStrings.GetKey("Unassign");   	// "Unassign"     		
            else if (isCharacterOnDifferentIslandFromBuilding)
            {
                assignButtonText.text = LoadMessageStrings.GetKey("Different Island");   		
                // Clearing this flag forces the grey sprite below, even when the worker type
                // matches.
                hasSelectedBuilding = false;
            }
            else
                assignButtonText.text = LoadGeneralStrings.GetKey("Assign");   	// "Assign" 
        }
        else
        {
            var selectedBuilding = Toolbox.instance.buildingManager.selectedBuilding;
            hasSelectedBuilding = Toolbox.instance.buildingManager.selectedBuilding != null;
            characterIsAssigned = character.assignedBuilding != null;
            hasSelectedObjOfSameWorkerType = selectedBuilding != null && selectedBuilding.data.workerType == character.characterType;
            objCanAssignWorkers = selectedBuilding != null && selectedBuilding.data.canAssignWorkers;

            if (character.assignedBuilding != null)
                assignButtonText.text = LoadGeneralStrings.GetKey("Unassign");   	// "Unassign"     		
            else if (isCharacterOnDifferentIslandFromBuilding)
            {
                assignButtonText.text = LoadMessageStrings.GetKey("Different Island");   		
                // Clearing this flag forces the grey sprite below, even when the worker type
                // matches.
                hasSelectedBuilding = false;
            }
            else
                assignButtonText.text = LoadGeneralStrings.GetKey("Assign");   	// "Assign"
        }

        // Blue marks an assigned character. Green needs a selected target of the character's
        // worker type that accepts workers. The limit and injury checks in ClickedAssignButton do
        // not affect the colour.
        if (characterIsAssigned) //Leave them alone to reassign
            assignButton.image.sprite = blueBtn;
        else if (hasSelectedBuilding && hasSelectedObjOfSameWorkerType &&
                 objCanAssignWorkers) //There's a building selected which can be assigned to by a worker (i.e. it isn't the campfire)
            assignButton.image.sprite = greenBtn;
        else
            assignButton.image.sprite = greyBtn;

        // Stat bars
        foreach (var statBar in statBars)
            if (statBar.gameObject.activeSelf) statBar.updateBar(character);

        // Building / prop icon
        if (character.assignedBuilding != null) 
        {
            // A building takes precedence over a prop for the icon and popup text. The icon is
            // shown when either exists.
            buildingIcon.sprite = character.assignedBuilding.data.icon;
            buildingIconPopupScript.body = character.assignedBuilding.data.displayName;
        }
        else if (character.assignedProp != null)
        {
            buildingIcon.sprite = character.assignedProp.icon;
            buildingIconPopupScript.body = character.assignedProp.displayName;
        }

        buildingIcon.gameObject.SetActive(character.assignedBuilding != null || character.assignedProp != null); 
    }

    public void ClickedProfilePicture()
    {
        // Dead and fisherman rows have a null character, so clicking their picture does nothing.
        if (character != null)
            character.FollowThisCharacter();
    }

    bool canUnassign
    {
        get { return character.assignedBuilding != null; }
    }

    void ClickedAssignButton()
    {
        if (isFishermanRecruitmentBtn)
        {
            UIManager.instance.fishingVillageRecruitment.ClickedDismissButton(this);
            return;
        }

        // In the game scene only the selected building is set; in the boathouse only the selected
        // object is set.
        var selectedBuilding = Scenes.isBoathouseScene == false ? Toolbox.instance.buildingManager.selectedBuilding : null;
        var selectedObj = Scenes.isBoathouseScene ? PlaceObjects.instance.selectedObj : null;
        bool objReachedCharacterLimit = false;
        // The limit applies only to facilities that take more than one character; single-slot ones
        // replace their current worker further down. With a maximum of 3 and 3 assigned, the limit
        // is reached. With a maximum of 1 and 1 assigned it is not, and that worker is unassigned
        // instead.
        if (selectedObj != null && Scenes.isBoathouseScene)
        {
            objReachedCharacterLimit = selectedObj.maxCharactersAssigned > 1 && selectedObj.assignedCharacters.Count >= selectedObj.maxCharactersAssigned;
        }
        else if (selectedBuilding != null)
        {
            objReachedCharacterLimit = selectedBuilding.maxCharactersAssigned > 1 && selectedBuilding.assignedCharacters.Count >= selectedBuilding.maxCharactersAssigned;
        }

        // Unassigning is checked before any validation, so clicking an assigned character's button
        // releases it whatever is selected. The building is kept in a local so the chat message
        // can still name it after unassignBuilding runs.
        if (character.assignedBuilding != null)  // Unassign
        {
            var unassignedBuilding = character.assignedBuilding;
            ObjectPool.createTextWithKey("Successfully unassigned!");
            character.unassignBuilding();

            // Chat notices go out only when Photon is not in offline mode. Unassignments use Minor
            // priority and assignments use Major.
            if (PhotonNetwork.OfflineMode == false)
                Chat.instance.displayMessage(
                    Chat.MessagePriority.Minor,
                    Chat.MessageType.Reassigned_Settler,
                    "<color=yellow>" + PhotonNetwork.NickName + "</color>",
                    "<color=#00ffff>" + character.charName + "</color>",
                    "<color=yellow>" + unassignedBuilding.data.displayName + "</color>"
                );

            buildingIcon.sprite = freeSprite;     		// Set to blank image 
        }
        else if (character.assignedProp != null)  // Unassign
        {
            var unassignedProp = character.assignedProp;
            ObjectPool.createTextWithKey("Successfully unassigned!");
            character.unassignProp();

            if (PhotonNetwork.OfflineMode == false)
                Chat.instance.displayMessage(
                    Chat.MessagePriority.Minor,
                    Chat.MessageType.Reassigned_Settler,
                    "<color=yellow>" + PhotonNetwork.NickName + "</color>",
                    "<color=#00ffff>" + character.charName + "</color>",
                    "<color=yellow>" + unassignedProp.displayName + "</color>"
                );

            buildingIcon.sprite = freeSprite;     		// Set to blank image 
        }
        else if (selectedBuilding == null && selectedObj == null)
        {
            // Past this branch, the game scene has a non-null selected building or the boathouse
            // has a non-null selected object. That is why the later checks can dereference
            // whichever one applies.
            ObjectPool.createTextWithKey("Select a facility first!");
        }
        else if (isCharacterOnDifferentIslandFromBuilding)
        {
            ObjectPool.createTextWithKey("Different Island");
        }
        else if (!Scenes.isBoathouseScene && selectedBuilding.data.workerType != character.characterType) //Can only assign workers to buildings of the right type
        {
            ObjectPool.createTextWithKey("Only {0} can work here!", LoadMessageStrings.GetCharacterOrAnimalString(selectedBuilding.data.workerType));
        }
        else if (!Scenes.isBoathouseScene && !selectedBuilding.data.canAssignWorkers)
        {
            ObjectPool.createTextWithKey("Select a building that requires workers.");
        }
        else if (Scenes.isBoathouseScene && selectedObj.workerType != character.characterType)
        {
            ObjectPool.createTextWithKey("Only {0} can work here!", LoadMessageStrings.GetCharacterOrAnimalString(selectedObj.workerType));
        }
        else if (Scenes.isBoathouseScene && !selectedObj.canAssignWorkers)
        {
            ObjectPool.createTextWithKey("Select a building that requires workers.");
        }
        else if (objReachedCharacterLimit)
        {
            MessageScript.instance.DisplayMessageWithKey("Cannot assign anymore characters to this facility.", "", "", 2f);
        }
        else if (!Scenes.isBoathouseScene && selectedBuilding.data.cannotAssignInjuredSettlersAndUnassignThemIfInjured && character.isInjured)
        {
            // The injury rule is checked only for game-scene buildings whose data asks for it.
            MessageScript.instance.DisplayMessageWithKey("Cannot assign injured characters to this facility.", "", "", 2f);
        }
        else
        {
            if (Scenes.isBoathouseScene && selectedObj != null)
            {
                // Single-slot objects drop their current character and stop every interaction
                // before the new assignment.
                if (selectedObj.maxCharactersAssigned <= 1)
                {
                    if (selectedObj.assignedCharacters.Count > 0)
                        selectedObj.assignedCharacters[0].unassignProp();

                    selectedObj.stopInteractingEveryone();
                }

                ObjectPool.createTextWithKey("Successfully assigned!");
                character.assignProp(selectedObj);

                if (PhotonNetwork.OfflineMode == false)
                    Chat.instance.displayMessage(
                        Chat.MessagePriority.Major,
                        Chat.MessageType.Reassigned_Settler,
                        "<color=yellow>" + PhotonNetwork.NickName + "</color>",
                        "<color=#00ffff>" + character.charName + "</color>",
                        "<color=yellow>" + selectedObj.displayName + "</color>"
                    );
            }
            else if (selectedBuilding != null)
            {
                // Single-slot buildings drop their assignedCharacter and stop every interaction
                // before the new assignment, mirroring the boathouse branch.
                if (selectedBuilding.maxCharactersAssigned <= 1)
                {
                    if (selectedBuilding.assignedCharacter != null)
                        selectedBuilding.assignedCharacter.unassignBuilding();

                    selectedBuilding.stopInteractingEveryone();
                }

                ObjectPool.createTextWithKey("Successfully assigned!");
                character.assignBuilding(selectedBuilding);    // Assign


                if (PhotonNetwork.OfflineMode == false)
                    Chat.instance.displayMessage(
                        Chat.MessagePriority.Major,
                        Chat.MessageType.Reassigned_Settler,
                        "<color=yellow>" + PhotonNetwork.NickName + "</color>",
                        "<color=#00ffff>" + character.charName + "</color>",
                        "<color=yellow>" + selectedBuilding.data.displayName + "</color>"
                    );
            }
        }
    }

    void ClickedRecruitButton()
    {
        // Recruitment is handled by the fishing village panel, which receives this row.
        UIManager.instance.fishingVillageRecruitment.ClickedRecruitButton(this);
    }
}
