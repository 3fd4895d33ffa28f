/*
 * Drives the school window where the player picks a parrot or a human, inspects one of its traits,
 * and either levels it up, learns a new one or unlearns it. The open methods set the character
 * type and school. OpenPanel then rebuilds the character list and clears all selection.
 * SelectTrait, SelectNewTraitToLearn and OpenChooseNewTraitToLearnWindow set the mode and
 * selection fields. DisplayCostText reads those fields to fill the costs array, and LearnTrait
 * checks that same array against the inventory before handing the trait to the character's
 * learner. LateUpdate polls the selected character's learner every frame to show progress text and
 * the bar.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SchoolPanel : MonoBehaviour
{
    /// <summary>
    /// Set by the open methods. It picks which block of trait types the new-trait grid shows, and
    /// in Parrot mode selecting a character also selects its parrot.
    /// </summary>
    public CharacterType selectedCharacterType;

    /// <summary>
    /// Rebuilt by OpenTraitInfoPanel from the children of newTraitsGroup.
    /// OpenChooseNewTraitToLearnWindow greys out the entries the character already owns.
    /// </summary>
    public TraitIcon[] newTraitIcons;

    public SchoolCharacterPanels schoolCharacterPanelsScript;

    public Transform newTraitsGroup;

    public GameObject traitInfoPanel;

    public Transform tutorialRing13;

    public TextMeshProUGUI learningSomethingText;
    public TextMeshProUGUI learnText;
    public Scrollbar scrollBar;

    [Header("Trait Display Window")]
    public TextMeshProUGUI      traitNameText;
    public TextMeshProUGUI      traitDescText;
    public TextMeshProUGUI      durationText;
    public TextMeshProUGUI      costText;
    public Button               learnTraitButton;
    public Button               unlearnTraitButton;
    public Image                selectedTraitGlow;
    /// <summary>
    /// The trait picked from the new-trait grid. Cost display and learning read it only while
    /// isLearningNewTrait is true.
    /// </summary>
    public Trait                selectedNewTraitToLearn = null;

    public Material greyscaleMat;

    public DisplayCosts displayCosts;

    public TabButtons tabButtons;
    [Header("Learning Trait Window")]
    public BarScript    bar;
    /// <summary>
    /// The existing trait clicked on a character panel. Level-up and unlearn act on it when
    /// isLearningNewTrait is false.
    /// </summary>
    private Trait selectedTrait = null;
    public int selectedTraitIndex = -1;

    /// <summary>
    /// Mode flag: true while the new-trait grid is the active choice, false while an existing trait
    /// is shown. DisplayCostText, LearnTrait and UpdateAllUI branch on it.
    /// </summary>
    private bool isLearningNewTrait = false;

    /// <summary>
    /// Holds the costs DisplayCostText computed last. LearnTrait checks this same array, so the
    /// inventory check matches what the cost UI shows.
    /// </summary>
    private CostData[] costs = new CostData[] { };

    [Header("Assigned at Runtime")]
    public BuildingScript selectedSchool = null;

    public bool isOpen
    {
        get
        {
            return gameObject.activeSelf;
        }
    }

    public Character selectedCharacter
    {
        get; private set;
    }

    //Called from UI button
    public void OpenPanelKewi()
    {
        // The parrot path has no school building, so any earlier school is cleared.
        selectedCharacterType = CharacterType.Parrot;
        selectedSchool = null;
        OpenPanel();
    }

    public void OpenPanelHuman(BuildingScript selectedSchool)
    {
        selectedCharacterType = CharacterType.Human;
        // The given school is kept so LateUpdate can tell when the selected settler is walking to
        // it.
        this.selectedSchool = selectedSchool;
        OpenPanel();
    }

    /// <summary>
    /// Goes through the same reset as a first opening, so any earlier character or trait selection
    /// is dropped.
    /// </summary>
    public void ReopenPanel()
    {
        OpenPanel();
    }

    private void OpenPanel()
    {
        gameObject.SetActive(true);
        traitInfoPanel.SetActive(false);
        durationText.text = "";

        // The character panels are refreshed before the reset, so the SelectCharacter(null) call
        // inside it updates the sprites of the current panel list.
        schoolCharacterPanelsScript.RefreshCharacters();

        DeselectCharacterAndTraitAndResetUI();
    }

    private void DeselectCharacterAndTraitAndResetUI()
    {
        isLearningNewTrait = false;
        selectedCharacter = null;
        selectedTrait = null;
        selectedNewTraitToLearn = null;
        traitNameText.text = traitDescText.text = "";
        learnTraitButton.gameObject.SetActive(false);
        unlearnTraitButton.gameObject.SetActive(false);
        selectedTraitGlow.gameObject.SetActive(false);

        // Passing null clears the highlight on each panel, except a panel whose character is
        // itself null, which would match.
        SelectCharacter(null);
        // Both the mode flag and selectedTrait are cleared here, so DisplayCostText skips both
        // branches, empties the costs and hides costText.
        DisplayCostText();
    }

    private void Start()
    {
        // The button listeners are added once here, not in OpenPanel, so reopening the panel does
        // not add them again.
        learnTraitButton.onClick.AddListener(LearnTrait);
        unlearnTraitButton.onClick.AddListener(UnlearnTrait);

        // Test-only path outside the game scene: it gives the first three characters an instant
        // learner or a starting trait, then opens the human panel.
        if (!Scenes.isGameScene && openAtStart)//Cheat for testing in SchoolScene
        {
            CharacterManager.instance.characters[0].learner.isInstantLearner = true;
            CharacterManager.instance.characters[1].traitEffects.AddPermTrait(new Trait(1, 1));
            CharacterManager.instance.characters[2].traitEffects.AddPermTrait(new Trait(2, 1));

            BirdManager.GetBirdManager(CharacterType.Parrot);

            OpenPanelHuman(selectedSchool);

            Debug.Log("Cheating. Granting settlers free trait and insta-learn");

        }
    }

    [Header("Testing")]
    [Tooltip("When ticked, adds traits to characters and opens the panel by default (only ticked in SchoolScene test)")]
    public bool openAtStart;
    [Tooltip("When ticked, items are not deducted from inventory when learning traits")]
    public bool bypassCosts;

    public void OpenTraitInfoPanel()
    {
        traitInfoPanel.SetActive(true);

        // The grid covers a run of consecutive TraitType values starting here. For example, parrot
        // icon 3 gets (TraitType)((int)LearnMore1 + 3).
        TraitType firstTraitType = (selectedCharacterType == CharacterType.Parrot) ? TraitType.LearnMore1 : TraitType.Energetic;

        // 14 icons for parrots and 23 for humans, so each run must stay inside the TraitType enum.
        int requiredTraitIconCount = (selectedCharacterType == CharacterType.Parrot) ? 14 : 23;
        Toolbox.SetChildCount(newTraitsGroup, requiredTraitIconCount);
        newTraitIcons = newTraitsGroup.GetComponentsInChildren<TraitIcon>();

        for (int i = 0; i < newTraitIcons.Length; i++)
        {
            TraitIcon ti = newTraitIcons[i];
            Trait trait = new Trait((TraitType)(i + (int)firstTraitType), 1);
            ti.Initialize(trait);
            // ti is declared inside the loop, so each lambda keeps its own icon and reads ti.trait
            // at click time.
            ti.button.onClick.AddListener(() => { SelectNewTraitToLearn(ti.trait); });

            // Non-deletable traits are never offered for learning.
            if (trait.isDeletable)
                ti.gameObject.SetActive(true);
            else
                ti.gameObject.SetActive(false);

            // This check runs after the deletable check, so it can hide SmartTrolling even when
            // that trait is deletable.
            if (!Main.instance.gameData.hasWizardIsland && trait.traitType == TraitType.SmartTrolling)
                ti.gameObject.SetActive(false);
        }
    }

    //Called on UI button
    private void UnlearnTrait()
    {
        // Unlearning needs a selected character and a selected deletable trait; otherwise the
        // click does nothing.
        if (selectedCharacter != null && selectedTrait != null && selectedTrait.isDeletable)
        {
            if (selectedTrait.isFromEquipment)
            {
                MessageScript.instance.DisplayMessageWithKey("This trait is obtained from equipment and cannot be leveled up or deleted.");
                return;
            }
            // A trait that the learner is currently learning or upgrading cannot be removed,
            // because the matching is done by trait type.
            if (selectedCharacter.learner.traitBeingLearnt != null && selectedCharacter.learner.traitBeingLearnt.traitType == selectedTrait.traitType)
            {
                MessageScript.instance.DisplayMessageWithKey("Cannot delete while trait is being learnt or upgraded");
                return;
            }

            // Nothing is removed yet. The removal runs only if the player confirms with button0.
            PopupBox.instance.OpenPopup(PopupType.UnlearnTrait, new string[] { selectedTrait.nameWithLevel }, null, null);
            PopupBox.instance.button0.onClick.AddListener(
                () =>
                {
                    // The lambda reads selectedTrait and selectedCharacter when the button is
                    // clicked, so it uses whatever is selected at confirm time.
                    MessageScript.instance.DisplayMessageWithKey("Unlearned", selectedTrait.nameWithLevel);

                    selectedCharacter.traitEffects.RemovePermTrait(selectedTrait);

                    schoolCharacterPanelsScript.RefreshCharacters();
                }
            );
        }
    }

    public SchoolCharacterPanel selectedSchoolCharacterPanel
    {
        get; private set;
    }
    /// <summary>
    /// Highlights the panel of the chosen character and remembers it as
    /// selectedSchoolCharacterPanel. If asked, it scrolls to that panel, and in Parrot mode it also
    /// selects the parrot.
    /// </summary>
    public void SelectCharacter(Character selectedCharacter, bool scrollUpOrDownToCharacter = false)
    {
        this.selectedCharacter = selectedCharacter;
        selectedSchoolCharacterPanel = null;

        int characterPanelIndex = 0;
        int tempCounter = 0;
        foreach (var charPanel in schoolCharacterPanelsScript.schoolCharacterPanels)
        {
            // Each panel's button gets its tab's selected sprite or default sprite, so exactly the
            // matching panels look active.
            charPanel.button.image.sprite = (charPanel.character == selectedCharacter) ? charPanel.tabButton.selectedSprite : charPanel.tabButton.defaultSprite;

            if (charPanel.character == selectedCharacter)
            {
                // The index is the panel's position in the panels array, which ScrollCR turns into
                // a scrollbar value.
                characterPanelIndex = tempCounter;
                selectedSchoolCharacterPanel = charPanel;
            }

            tempCounter++;
        }

        if (scrollUpOrDownToCharacter)
            StartCoroutine(ScrollCR(characterPanelIndex));

        // Parrot mode mirrors the choice into CharacterManager, but only when a panel matched.
        if (selectedCharacterType == CharacterType.Parrot && selectedSchoolCharacterPanel != null)
            CharacterManager.instance.SelectParrot(selectedSchoolCharacterPanel.character.parrot);
    }

    private IEnumerator ScrollCR(int selectedCharacterIndexInList)
    {
        // Waits until the end of the frame before setting the scrollbar value.
        yield return new WaitForEndOfFrame();
        // Maps index 0 to 1, the top, and the last panel to 0. For example, with 5 panels, index 2
        // gives 1 - 2/4 = 0.5.
        scrollBar.value = 1 - (selectedCharacterIndexInList) / (schoolCharacterPanelsScript.schoolCharacterPanels.Length-1f);
    }

    public void ShowGlow(SchoolCharacterPanel schCharPanel, Transform traitIcon)
    {
        selectedTraitGlow.gameObject.SetActive(true);
        // The glow is moved under the character panel and made its first child, so it draws behind
        // that panel's other children; its position is then copied in world space from the icon.
        selectedTraitGlow.transform.SetParent(schCharPanel.transform);
        selectedTraitGlow.transform.SetAsFirstSibling();
        selectedTraitGlow.transform.position = traitIcon.position;
    }

    //Called when we click one of the 5 trait icons of a settler. This should bring up their info and allow you to "Level up" with "How to learn" text that displays the amount of items we must pay for leveling up.
    public void SelectTrait(Trait trait)
    {
        // Choosing an existing trait leaves new-trait mode and hides the grid, so the later cost
        // and learn logic takes the level-up path.
        isLearningNewTrait = false;
        newTraitsGroup.gameObject.SetActive(isLearningNewTrait);
        selectedTrait = trait;

        traitNameText.text = selectedTrait.nameWithLevel;

        if (trait.isMaxed)
        {
            traitDescText.text = $"<color=grey>[{LoadMessageStrings.GetKey("Level")} {trait.level}]</color> {trait.desc}";
        }
        else
        {
            // A temporary trait one level higher supplies the next-level description, so the
            // player sees both levels side by side.
            var nextLevelTrait = new Trait(trait.index, trait.level + 1);
            traitDescText.text = $"<color=grey>[{LoadMessageStrings.GetKey("Current Level")} {trait.level}]</color> {trait.desc}" + "\n\n" +
            $"<color=grey>[{LoadMessageStrings.GetKey("Next Level")} {trait.level+1}]</color> {nextLevelTrait.desc}";
        }

        learnTraitButton.gameObject.SetActive(true);
        unlearnTraitButton.gameObject.SetActive(true);

        DisplayCostText();
    }

    //Selects the new trait we wish to learn
    private void SelectNewTraitToLearn(Trait trait)
    {
        // The mode flag is not changed here. This relies on the grid having been opened by
        // OpenChooseNewTraitToLearnWindow, which sets it to true.
        traitDescText.text = "<color=yellow>" + trait.name + "</color>\n" + trait.desc;
        selectedNewTraitToLearn = trait;
        learnTraitButton.gameObject.SetActive(true);
        unlearnTraitButton.gameObject.SetActive(false);

        DisplayCostText();
    }

    //Called whenever we Select a trait to display or remove or when we finish leveling up. Displays the items we need to level up. If the trait is maxed we display "MAXED" instead and disable the button
    private void DisplayCostText()
    {
        // The button, label and costs are reset first, so a path that sets nothing leaves an
        // empty, enabled state.
        learnTraitButton.interactable = true;
        learnText.text = "";
        costs = new CostData[] { };

        if (isLearningNewTrait)
        {
            //Done
            if (selectedCharacter.HasPermTrait(selectedNewTraitToLearn.traitType))
            {
                costs = new CostData[] { };
                learnText.text = LoadMessageStrings.GetKey("Learnt");
                durationText.text = "";
            }
            else
            {
                // Parrots pay one PerchCoin plus one of the trait's own item. Humans always pay 2
                // SunGem and 1 Planks, whatever the trait.
                if (selectedCharacter.characterType == CharacterType.Parrot)
                    costs = new CostData[] { new CostData(ItemType.PerchCoin, 1), new CostData(selectedNewTraitToLearn.itemCostToLearn, 1) };
                else
                    costs = new CostData[] { new CostData(ItemType.SunGem, 2), new CostData(ItemType.Planks, 1) };

                learnText.text = LoadMessageStrings.GetKey("Learn");
                durationText.text = $"<sprite name=Time> {Learner.CalculateDurationToLearnTrait(selectedNewTraitToLearn, selectedCharacter.learner)}s";
            }
        }
        else if (selectedTrait != null)
        {
            int level = selectedTrait.level;
            // A maxed trait gets no costs, a Maxed label and a disabled learn button.
            if (level >= selectedTrait.maxLevel)
            {
                learnText.text = LoadMessageStrings.GetKey("Maxed");
                durationText.text = "";
                learnTraitButton.interactable = false;
                costs = new CostData[] { };
            }
            else
            {
                ItemType itemCostType = selectedTrait.itemCostToLearn;
                if (itemCostType == ItemType.Invalid)
                    itemCostType = (selectedTrait.index % 2 == 0) ? ItemType.Donut : ItemType.Yoghurt;

                float itemCostMult = selectedTrait.learnCostMult;
                // Going from level 3 to level 4 switches the second cost to SunGem with a half
                // multiplier.
                if (level == 3)
                {
                    itemCostType = ItemType.SunGem;
                    itemCostMult = 0.5f;
                }

                // Both costs double with each level. At level 1 with multiplier 1 this gives 10
                // Watermelon and round(1) = 1 item. At level 3 it gives 40 Watermelon and round(4
                // × 0.5) = 2 SunGem.
                costs = new CostData[] { new CostData(ItemType.Watermelon, (int)Mathf.Pow(2, level - 1) * 10), new CostData(itemCostType, Mathf.RoundToInt(Mathf.Pow(2, level - 1) * 1 * itemCostMult)) };
                learnText.text = LoadMessageStrings.GetKey("Level Up");
                durationText.text = $"<sprite name=Time> {Game.ConvertToString(Learner.CalculateDurationToLearnTrait(selectedTrait, selectedCharacter.learner))}s";
            }
        }

        displayCosts.UpdateCostsUI(costs);
        // The cost label is shown only when there is something to pay.
        costText.gameObject.SetActive(costs.Length != 0);
    }

    //Called from UI button. Try to learn; Starts the learning process, it consumes items, deducts from our inventory, waits a bit and then "learns" and then updates all the UI and calls others Refreshes
    private void LearnTrait()
    {
        if (selectedCharacter != null)
        {
            if (selectedCharacter.learner.traitBeingLearnt != null)
            {
                // A learner handles one trait at a time. Level 1 shows nameWithLevel, while higher
                // levels show nameWithLevelPlusOne as the target level.
                string msg = string.Format(LoadMessageStrings.GetKey("is currently already learning a trait."), selectedCharacter.displayName) + "\n" +
                    (selectedCharacter.learner.traitBeingLearnt.level == 1 ?
                        selectedCharacter.learner.traitBeingLearnt.nameWithLevel :
                        selectedCharacter.learner.traitBeingLearnt.nameWithLevelPlusOne);
                MessageScript.instance.displayMessageDirectly(msg);
            }
            else if (isLearningNewTrait)//learn a new trait - do checks and learn
            {
                // The checks run in order: trait slots full, trait already owned, then costs.
                // Learning starts only if all of them pass or costs are bypassed.
                if (selectedCharacter.traitEffects.GetPermanentTraitCount() >= selectedCharacter.traitEffects.maxTraitCount)
                    MessageScript.instance.DisplayMessageWithKey("can't learn any more traits.", selectedCharacter.displayName);
                else if (selectedCharacter.HasPermTrait(selectedNewTraitToLearn.traitType))
                    MessageScript.instance.DisplayMessageWithKey("already has this trait.", selectedCharacter.displayName);
                else if (bypassCosts ||  Inventory.instance.CheckIfEnoughItems(costs))
                {
                    MessageScript.instance.DisplayMessageWithKey("LearningNewTrait", selectedNewTraitToLearn.name);
                    selectedCharacter.learner.StartLearningTrait(selectedNewTraitToLearn);
                }
            }
            else//level up an existing trait - do checks and learn
            {
                // The level-up path refuses maxed traits and traits that come from equipment
                // before it checks costs.
                if (selectedTrait.level >= selectedTrait.maxLevel)
                    MessageScript.instance.DisplayMessageWithKey("Trait already at max level.");
                else if (selectedTrait.isFromEquipment)
                {
                    MessageScript.instance.DisplayMessageWithKey("This trait is obtained from equipment and cannot be leveled up or deleted.");
                }
                else if (bypassCosts || Inventory.instance.CheckIfEnoughItems(costs))
                {
                    selectedCharacter.learner.StartLearningTrait(selectedTrait);
                }
            }
        }

        // This runs even when learning was refused, so the trait view, the grid and the character
        // panels are redrawn after every click.
        UpdateAllUI();
    }

    //Called from multiple places. UI updates
    public void UpdateAllUI()
    {
        // Redraws the view for the current mode: it reselects the existing trait, or it rebuilds
        // the new-trait grid.
        if (!isLearningNewTrait)
        {
            ReselectSelectedTraitIcon();
        }
        else
        {
            OpenChooseNewTraitToLearnWindow();
        }

        schoolCharacterPanelsScript.RefreshCharacters();
    }

    //Displays text at the top of the panel and the timer available in the trait bar at the bottom
    private void LateUpdate()
    {
        // Progress is shown only while the selected character has a trait in its learner.
        // Otherwise the text and the bar are cleared.
        if (selectedCharacter != null && selectedCharacter.learner.traitBeingLearnt != null)
        { 
            if (selectedCharacter.learner.isLearningSomethingInSchool || selectedCharacter.learner.isLearningSomethingWithoutNeedingASchool)
            {
                // If the character already owns the trait type, this is an upgrade, so the label
                // shows the level being reached.
                if (selectedCharacter.HasPermTrait(selectedCharacter.learner.traitBeingLearnt.traitType))
                    learningSomethingText.text = "Learning " + selectedCharacter.learner.traitBeingLearnt.nameWithLevelPlusOne + ": <sprite name=Time> " + selectedCharacter.learner.timeLeftString;
                else
                    learningSomethingText.text = "Learning " + selectedCharacter.learner.traitBeingLearnt.nameWithLevel + ": <sprite name=Time> " + selectedCharacter.learner.timeLeftString;

                bar.setValues(selectedCharacter.learner.learningDurationElapsed, selectedCharacter.learner.durationRequired);
                bar.gameObject.SetActive(true);
            }
            else if (selectedCharacter.agentAi)
            {
                // A character that is not learning yet gets a walking distance if it is heading to
                // this school, and its general state otherwise.
                if (selectedCharacter.agentAi.currentDestination == selectedSchool && selectedCharacter.agentAi.state == CharState.Walking)
                {
                    learningSomethingText.text = "Walking to this school. " + Vector3.Distance(selectedCharacter.agentAi.agent.destination, selectedCharacter.transform.position).ToString("F1") + "m away.";
                }
                else
                {
                    learningSomethingText.text = "Status: " + selectedCharacter.getStateDisplayString();
                }
            }
        }
        else
        {
            learningSomethingText.text = "";
            bar.gameObject.SetActive(false);
        }

        // Every frame the tutorial ring is kept on the first panel's add-trait button, which can
        // move as the list scrolls or is rebuilt.
        if (tutorialRing13 != null && schoolCharacterPanelsScript.schoolCharacterPanels.Length>0)
            tutorialRing13.position = schoolCharacterPanelsScript.schoolCharacterPanels[0].addTraitButton.transform.position;
    }

    private void ReselectSelectedTraitIcon()
    {
        if (selectedTrait != null)
            SelectTrait(selectedTrait);
    }

    public void OpenChooseNewTraitToLearnWindow()
    {
        // A character must already be selected, because the grid colouring and the trait-count
        // check both read it.
        if (selectedCharacter == null)
        {
            Debug.LogError("SchoolPanel.selectedCharacter is null");
            return;
        }

        isLearningNewTrait = true;
        OpenTraitInfoPanel();
        unlearnTraitButton.gameObject.SetActive(false);

        // At the trait cap, a message is shown instead of the grid text, but the icons below are
        // still recoloured.
        if (selectedCharacter.traitEffects.GetPermanentTraitCount() >= selectedCharacter.traitEffects.maxTraitCount)
            MessageScript.instance.DisplayMessageWithKey("{0} cannot learn any more traits.", selectedCharacter.displayName);
        else
        {
            newTraitsGroup.gameObject.SetActive(isLearningNewTrait);
            traitNameText.text = LoadMessageStrings.GetKey("Choose a trait to learn");
            traitDescText.text = "";
            learnTraitButton.gameObject.SetActive(selectedNewTraitToLearn != null);
        }

        // Owned trait types are drawn with the greyscale material, and the others get the default
        // material back through null.
        foreach (var traitIcon in newTraitIcons)
            traitIcon.image.material = selectedCharacter.HasPermTrait(traitIcon.trait.traitType) ? greyscaleMat : null;
    }
}
