/*
 * Shows the inspection panel for a selected bird-like character. OpenPanel fills the name,
 * description, stat bars and trait icons according to the character type. Update then refreshes
 * the active stat bars, the AI state text and the developer debug text every frame. Trait icons
 * are collected from traitIconsGroup on the first OpenPanel call. Clicking a trait icon opens the
 * school panel for the same character and clicks the matching icon there. The delete button also
 * removes seagulls and clownfish from their bird manager.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.SmartFormat.PersistentVariables;
using UnityEngine.Localization.SmartFormat;
using UnityEngine.UI;

public class ParrotPanel : EntityPanel
{

    [Header("ParrotPanel")]
    public Parrot parrot;
    public LocalizedString kewiBirdDescReference;
    public LocalizedString droneDescReference;
    public LocalizedString parrotDescriptionReference1;
    public LocalizedString parrotDescriptionReference2;
    public LocalizedString seagullDescription1;
    public LocalizedString seagullDescription2;
    public LocalizedString wispDescriptionReference;
    public Transform traitIconsGroup;
    /// <summary>
    /// Stays empty until the first OpenPanel call, which fills it from traitIconsGroup's children,
    /// inactive ones included.
    /// </summary>
    private TraitIcon[] traitIcons = new TraitIcon[0]; // Don't do this in Awake because there's no guarantee the full array will be populated yet.

    /// <summary>
    /// Passed to Smart.Format, which fills placeholders named researchName and buildingName in the
    /// localized seagull text from these fields.
    /// </summary>
    private class SmartData2
    {
        public string researchName;
        public string buildingName;
    }

    private void Start()
    {
        if (zeroStatButton)
        {
            zeroStatButton.onClick.AddListener(SetStatsToZero);
            // The debug buttons are shown only in itch experimental builds, in the editor or in
            // developer mode.
            zeroStatButton.gameObject.SetActive(Main.instance.gameData.isItchExperimental || Application.isEditor || Game.current.developerMode);
        }
        if (injuryButton)
        {
            injuryButton.onClick.AddListener(SetHungerToNine);
            injuryButton.gameObject.SetActive(Main.instance.gameData.isItchExperimental || Application.isEditor || Game.current.developerMode);
        }
        foreach (TraitIcon traitIcon in traitIcons)
        {
            traitIcon.SetIndex();
            // A foreach variable is fresh on each pass in C#, so each listener is bound to its own
            // icon.
            traitIcon.button.onClick.AddListener(() => { ClickTraitIcon(traitIcon); });
        }
    }
    private void Update()
    {
        foreach (StatBar statBar in this.statBars)
        {
            // Bars beyond the type's stat list are deactivated in OpenPanel, so they are skipped
            // here.
            if (statBar.gameObject.activeSelf == true)
            {
                statBar.updateBar(parrot.character);
            }
        }

        stateText.text = parrot.ai.GetParrotStateString();
        if (Game.current.developerMode) 
        {
            debugText.text = 
                "index:" + parrot.index 
                + "\nparrot.island:" + parrot.island
                + "\ncharacter.island:" + parrot.character.island;
        }
    }

    public void OpenPanel(Parrot parrot)
    {

        base.OpenPanel(parrot);
        // Update reads this field every frame, so it must be set before the panel is shown.
        this.parrot = parrot;

        addKewiTraitButton.UpdateActiveSelf(parrot);

        // Since we don't have a nice idle animation system, parrots will just squawk sometimes when you inspect them.
        parrot.PlaySquawkSound();

        gameObject.SetActive(true);
        nameText.text = parrot.charName;
        // Item types that get a stat bar: Pellets by default, none for drones, wisps and unknown
        // types, and Pellets plus Book for KewiBird.
        ItemType[] results = new ItemType[] { ItemType.Pellets };
        if (this.parrot.characterType == CharacterType.Parrot)
        {
            bodyText.text = parrotDescriptionReference1.GetLocalizedString() + "\n\n" + parrotDescriptionReference2.GetLocalizedString();
        }
        else if (this.parrot.characterType == CharacterType.Drone)
        {
            bodyText.text = droneDescReference.GetLocalizedString();
            results = new ItemType[0];
        }
        else if (this.parrot.characterType == CharacterType.Wisp)
        {
            bodyText.text = wispDescriptionReference.GetLocalizedString();
            results = new ItemType[0];
        }
        else if (this.parrot.characterType == CharacterType.KewiBird)
        {
            bodyText.text = kewiBirdDescReference.GetLocalizedString();
            results = new ItemType[2] { ItemType.Pellets, ItemType.Book };
        }
        else if (parrot.isSeagullOrClownfish)
        {
            string permanentSeagullText = "";
            // A skin index of 3 or more counts as permanent; SeagullSkin gives such skins a 2.5
            // speed multiplier.
            bool isPermanentSeagull = parrot.seagullSkin.currentSkin >= 3;
            if (isPermanentSeagull)
            {
                permanentSeagullText = " <color=#ff00ff>(" + LoadGeneralStrings.GetKey("Permanent") + ")</color>";
            }
            // The name becomes bold, followed by smaller rarity and speed lines; a raritySpeedMult
            // of 1.3 shows as "130%".
            nameText.text = "<b>" + nameText.text + "</b>\n" +
                $"<size=85%>{LoadGeneralStrings.GetKey("Rarity")}: {parrot.seagullSkin.currentSkin}{permanentSeagullText}" +
                $"\n{LoadGeneralStrings.GetKey("Speed")}: {Mathf.RoundToInt(parrot.ai.raritySpeedMult * 100)}%</size>";

            SmartData2 smartData2 = new SmartData2();
            string description = "";
            if (parrot.characterType == CharacterType.Seagull)
            {
                smartData2.researchName = "<color=#00ffff>" + Toolbox.instance.researchManager.GetData(ResearchType.Seagull_Unlocks_Seagull_Feeder).displayName + "</color>";
                smartData2.buildingName = "<color=yellow>" + Toolbox.instance.buildingManager.GetBuildingData(BuildingType.Seagull_Feeder).displayName + "</color>";
                // Seagulls and clownfish share the same two description strings and differ only in
                // the research and building names inserted.
                description = seagullDescription1.GetLocalizedString() + "\n\n" + Smart.Format(seagullDescription2.GetLocalizedString(), smartData2);
            }
            else if (parrot.characterType == CharacterType.Clownfish)
            {
                smartData2.researchName = "<color=#00ffff>" + Toolbox.instance.researchManager.GetData(ResearchType.Clownfish_Unlocks_Clownfish_Feeder).displayName + "</color>";
                smartData2.buildingName = "<color=yellow>" + Toolbox.instance.buildingManager.GetBuildingData(BuildingType.Clownfish_Feeder).displayName + "</color>";
                description = seagullDescription1.GetLocalizedString() + "\n\n" + Smart.Format(seagullDescription2.GetLocalizedString(), smartData2);
            }
            // If the type is neither Seagull nor Clownfish, the description stays empty.
            bodyText.text = description;
        }
        else
        {
            bodyText.text = "";
            results = new ItemType[0];
        }


        // Bars are matched by position. A KewiBird with three bars gets Pellets on bar 0 and Book
        // on bar 1, and bar 2 is hidden.
        for (int i = 0; i < this.statBars.Length; i++)
        {
            if (i < results.Length)
            {
                this.statBars[i].Initialize(results[i]);
            }
            else
            {
                this.statBars[i].gameObject.SetActive(false);
            }
        }

        if (traitIcons.Length == 0)
        {
            traitIcons = traitIconsGroup.GetComponentsInChildren<TraitIcon>(true);
        }
        // Icon i shows trait i, and icons past the trait count are hidden; characters that can't
        // learn traits get no icons.
        if (parrot.character.canLearnNewTraitsAndLevelThemUp)
        {
            int i = 0;
            foreach (TraitIcon traitIcon in traitIcons)
            {
                if (i < parrot.character.traitEffects.traits.Count)
                {
                    traitIcon.Initialize(parrot.character.traitEffects.traits[i]);
                }
                else
                {
                    traitIcon.gameObject.SetActive(false);
                }
                i++;
            }
        }
        else
        {
            foreach (TraitIcon traitIcon in traitIcons)
            {
                traitIcon.gameObject.SetActive(false);
            }
        }
    }

    void ClickTraitIcon(TraitIcon traitIcon)
    {
        School.instance.OpenKewiPanel();
        School.instance.schoolPanel.SelectCharacter(parrot.character, true);
        // customIndex, set by SetIndex in Start, picks the matching icon in the school panel. The
        // panel must be opened and the character selected first, or the click reaches the wrong
        // icon.
        School.instance.schoolPanel.selectedSchoolCharacterPanel.traitIcons[traitIcon.customIndex].button.onClick.Invoke();
    }

    public override void Close()
    {
        base.Close();
    }
    private void SetStatsToZero()
    {
        // Only hunger is set, despite the method name.
        parrot.character.hunger = 0;
    }
    private void SetHungerToNine()
    {
        parrot.character.hunger = 9;
    }
    public override void ClickedDeleteButton()
    {
        base.ClickedDeleteButton();
        // After the base deletion, seagulls and clownfish are also dropped from their type's bird
        // manager.
        if (parrot.isSeagullOrClownfish)
        {
            BirdManager.GetBirdManager(parrot.characterType).RemoveParrot(parrot);
        }
    }
}
