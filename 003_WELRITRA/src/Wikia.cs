/*
 * Item encyclopedia panel. Initialize wires the search field to filter the WikiButton children and
 * reorders those children by display name. Clicking a button, or calling Display with an item
 * type, fills the detail view. The detail view derives the building and research needed to get the
 * item, shows built and researched counters, and picks how-to-get and uses text from localized
 * strings with fallbacks. It shows a recipe tooltip when a recipe exists. Coloured corals, eggs,
 * Feather_Stamp and farm seed produce are special-cased to a shared building or recipe.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;
using WebSocketSharp;
using static ItemData;

public class Wikia : MonoBehaviour
{
	public TMP_InputField searchInputField;
	public GuidebookUI guidebook;
	public WikiButton[] wikiButtons = new WikiButton[0];

	[Header("Wiki")]
	public TextMeshProUGUI wikiTitle;
	public TextMeshProUGUI howToGetText;
	public TextMeshProUGUI usesText;

	public TextMeshProUGUI buildingCounterText;
	public TextMeshProUGUI researchCounterText;
	public TextMeshProUGUI requiredBuildingText;
	public TextMeshProUGUI requiredResearchText;
	public TextMeshProUGUI itemDescText;
	public RecipeTooltip recipeTooltip;
	public ScrollRect scrollRect;

	public ItemSlot itemSlot;
	public Image itemIcon;
	public PopupScript itemIconPopupScript;

	public BuildingIcon buildingIcon;
	public BuildingIcon researchIcon;
	public RectTransform wikiBodyRect;

	public Transform wikiButtonsGroup;
	public GameObject iconGroup;
	public GameObject howToGetTitle;
	public GameObject usesTitle;

	[Tooltip("Does not execute Initialize(), is set to true for Fake Wikia to enter play mode faster")]
	public bool skipInitialization;

	public void Initialize()
	{
		// With skipInitialization set, wikiButtons keeps its inspector value and no search
		// listener is added.
		if (skipInitialization)
			return;

		searchInputField.onValueChanged.AddListener(a =>
		{
			FilterResults();
		});

		// Only active children are collected here, unlike RenameWikiButtons, which includes
		// inactive ones.
		wikiButtons = wikiButtonsGroup.GetComponentsInChildren<WikiButton>();
		foreach (WikiButton wikiButton in wikiButtons)
		{
			wikiButton.Initialize();
		}

		SortWikiaItemsAlphabetically();

		iconGroup.SetActive(false);
		usesText.text = "";
	}

	void SortWikiaItemsAlphabetically()
	{
		// Moving each button to last sibling in sorted order makes the hierarchy alphabetical; the
		// wikiButtons array keeps the order it was collected in.
		var btns = wikiButtons.OrderBy(x => x.itemData.displayName).ToArray();
		foreach (var btn in btns)
		{
			btn.transform.SetAsLastSibling();
		}
	}

	void Start()
	{
		Toolbox.instance.inputFieldManager.AddInputField(searchInputField);
	}

	public void ClickedWikiButton(WikiButton wikiButton)
	{
		howToGetTitle.SetActive(true);
		usesTitle.SetActive(true);

		ItemData itemData = wikiButton.itemData;
		itemSlot.Initialize(itemData);
		wikiTitle.text = itemData.displayName;

		itemDescText.text = itemData.displayDesc;

		BuildingData requiredBuilding = GetRequiredBuilding(itemData.itemType);
		ResearchData requiredResearch = null;

		// Trader items need the Trade research. Otherwise the research is the one that unlocks the
		// required building, replaced by a seed's own research for farm produce.
		if (itemData.HowToGetRaw == "[traders]")
		{
			requiredResearch = Toolbox.instance.researchManager.GetData(ResearchType.Trade);
		}
		else if (requiredBuilding != null)
		{
			requiredResearch = GetRequiredResearch(requiredBuilding);

			var seedResearch = GetRequiredResearch(itemData.itemType);
			if (seedResearch != ResearchType.Nothing)
			{
				requiredResearch = Toolbox.instance.researchManager.GetData(seedResearch);
			}
		}

		buildingIcon.Initialize(requiredBuilding);

		researchIcon.Initialize(requiredResearch);

		var howToGet = itemData.HowToGet;
		// The localized how-to-get text is used only if its entry checks out. Otherwise the text
		// is a generic line naming the required building, or blank with a warning when there is no
		// building.
		if (CheckIfEntryKeyAndStringExists(itemData.howToGetStringReference))
		{
			howToGetText.text = howToGet;
		}
		else
		{
			if (requiredBuilding == null)
			{
				howToGetText.text = "";
				Debug.LogWarning("Wikia.cs:" + itemData.itemType + " does not have HowToGet localizedString");
			}
			else
			{
				howToGetText.text = string.Format(LoadItemStrings.GetKey("itemHowToGet_Generic"), requiredBuilding.displayName);
			}
		}

		var howToUse = itemData.HowToUse;
		if (CheckIfEntryKeyAndStringExists(itemData.usesStringReference))
		{
			usesText.text = howToUse;
		}
		else
		{
			usesText.text = "";
			Debug.LogWarning("Wikia.cs:" + itemData.itemType + " does not have 'Uses' localizedString");
		}

		buildingCounterText.text = researchCounterText.text = "";
		if (requiredBuilding != null)
		{
			var buildingCount = Toolbox.instance.buildingManager.GetBuildingCount(requiredBuilding.buildingType);
			// The counter reads "n/1", where n is the number built: 3 farms show "3/1" in green,
			// none shows "0/1" in yellow.
			buildingCounterText.text = buildingCount.ToString() + "/1";
			var color1 = buildingCount > 0 ? Color.green : Color.yellow;
			requiredBuildingText.color = buildingCounterText.color = color1;
		}

		if (requiredResearch != null)
		{
			// Research is 1 if done and 0 if not, using the same "n/1" format and colours as the
			// building counter.
			var researchCount = Game.current.CheckIfHasResearched((int)requiredResearch.researchType) ? 1 : 0;
			researchCounterText.text = string.Format("{0}/1", researchCount);
			var color = researchCount > 0 ? Color.green : Color.yellow;
			requiredResearchText.color = researchCounterText.color = color;
		}

		// The icon row is shown only if either icon's GameObject is active after its Initialize
		// call.
		iconGroup.SetActive(buildingIcon.gameObject.activeSelf || researchIcon.gameObject.activeSelf);

		foreach (WikiButton wb in wikiButtons)
		{
			wb.SetSelected(wb == wikiButton);
		}

		// Falls back to the recipe constructor taking 1 when the plain one doesn't exist; coral
		// and egg variants are then overridden with the shared Coral or Egg recipe.
		Recipe recipe = new Recipe(itemData.itemType);
		if (!recipe.exists)
		{
			recipe = new Recipe(itemData.itemType, 1);
		}

		if (itemData.itemType == ItemType.Coral_Pink || itemData.itemType == ItemType.Coral_Yellow || itemData.itemType == ItemType.Coral_Black)
		{
			recipe = new Recipe(ItemType.Coral);
		}

		if (itemData.itemType == ItemType.Egg_Brown
			|| itemData.itemType == ItemType.Egg_Dino
			|| itemData.itemType == ItemType.Egg_White)
		{
			recipe = new Recipe(ItemType.Egg);
		}

		if (recipe.exists)
		{
			recipeTooltip.SetActive(true);
			recipeTooltip.SetRecipe(recipe);
		}
		else
		{
			recipeTooltip.SetActive(false);
		}

		// Rebuilds the layout right away, so the body's size matches the new texts in this frame.
		LayoutRebuilder.ForceRebuildLayoutImmediate(wikiBodyRect);
	}

	public bool CheckIfEntryKeyAndStringExists(LocalizedString myString)
	{
		// This returns true only if the table and entry references are set, the string isn't
		// empty, the entry exists in the item string table with a non-empty value, and the
		// localized result is non-empty; any failed step returns false.
		if (myString.TableReference.ReferenceType != UnityEngine.Localization.Tables.TableReference.Type.Empty)
		{
			if (myString.TableEntryReference.ReferenceType != UnityEngine.Localization.Tables.TableEntryReference.Type.Empty
				&& !myString.IsEmpty
				&& LoadLocalizedStrings<LoadItemStrings>.instance.stringTable.GetEntryFromReference(myString.TableEntryReference) != null)
			{
				var key = LoadLocalizedStrings<LoadItemStrings>.instance.stringTable.GetEntryFromReference(myString.TableEntryReference).Value;
				if (!(key.IsNullOrEmpty()))
				{
					if (!(myString.GetLocalizedString().IsNullOrEmpty()))
					{
						return true;
					}
				}
			}
		}

		return false;
	}

	public void Display(ItemType item)
	{
		int i = 0;
		foreach (WikiButton wb in wikiButtons)
		{
			if (wb.itemData.itemType == item)
			{
				guidebook.OpenWikiTab();

				ClickedWikiButton(wb);
				break;
			}
			i++;
		}

		// The scroll value comes from the match index: with 11 buttons, index 0 gives 1 (top),
		// index 5 gives 0.5 and index 10 gives 0.
		float scrollbarValue = 1 - ((float)i / (wikiButtons.Length - 1));
		scrollRect.verticalScrollbar.value = scrollbarValue;
	}

	void FilterResults()
	{
		string searchString = searchInputField.text;
		foreach (WikiButton wb in wikiButtons)
		{
			// Matches on display name first and tries the alternate name only if the button got
			// hidden. Both sides are lowercased with spaces removed, so "ironore" matches "Iron
			// Ore".
			wb.SetActive(ToLower(wb.itemData.displayName).Contains(ToLower(searchString)));

			if (!wb.gameObject.activeSelf)
			{
				wb.SetActive(ToLower(wb.itemData.altDisplayName).Contains(ToLower(searchString)));
			}
		}
	}

	string ToLower(string word)
	{
		return word.ToLower().Replace(" ", "");
	}

	public BuildingData GetRequiredBuilding(ItemType itemType)
	{
		// Special cases come first, so these items map to Trap, Coral_Reef or Ranch before the
		// general scans.
		if (itemType == ItemType.Feather_Stamp)
		{
			return Toolbox.instance.buildingManager.GetBuildingData(BuildingType.Trap);
		}

		if (itemType == ItemType.Coral_Pink || itemType == ItemType.Coral_Yellow || itemType == ItemType.Coral_Black)
		{
			return Toolbox.instance.buildingManager.GetBuildingData(BuildingType.Coral_Reef);
		}

		if (itemType == ItemType.Egg_Brown || itemType == ItemType.Egg_Dino || itemType == ItemType.Egg_White)
		{
			return Toolbox.instance.buildingManager.GetBuildingData(BuildingType.Ranch);
		}

		// Any item a seed produces counts as a Farm item.
		foreach (var seedData in Toolbox.instance.seedPanelContainer.seedDatas)
		{
			if (seedData.resourceProduced == itemType)
			{
				return Toolbox.instance.buildingManager.GetBuildingData(BuildingType.Farm);
			}
		}

		foreach (BuildingData bd in Toolbox.instance.buildingManager.buildingDatas)
		{
			// The first building in the list wins, either by its resourceProduced (Mineral_Patch
			// excluded) or by one of its productDatas (Trap excluded).
			if (bd.resourceProduced == itemType
				&& bd.buildingType != BuildingType.Mineral_Patch)
			{
				return bd;
			}

			foreach (ItemData id in bd.productDatas)
			{
				if (id.itemType == itemType
					&& bd.buildingType != BuildingType.Trap)
				{
					return bd;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Returns Nothing for items that no seed produces.
	/// </summary>
	public ResearchType GetRequiredResearch(ItemType berry)
	{
		foreach (var seedData in Toolbox.instance.seedPanelContainer.seedDatas)
		{
			if (seedData.resourceProduced == berry)
			{
				return seedData.requiredResearch;
			}
		}

		return ResearchType.Nothing;
	}

	public ResearchData GetRequiredResearch(BuildingData requiredBuilding)
	{
		ResearchData requiredResearch = null;
		// The break leaves only the inner loop, so when several researches unlock the building,
		// the last one in datas is returned; the result is null if none unlocks it.
		foreach (ResearchData research in Toolbox.instance.researchManager.datas)
		{
			foreach (BuildingData unlockedBuilding in research.BuildingsUnlocked)
			{
				if (unlockedBuilding.buildingType == requiredBuilding.buildingType)
				{
					requiredResearch = research;
					break;
				}
			}
		}

		return requiredResearch;
	}

	/// <summary>
	/// Inspector button that includes inactive children and renames each one to the ItemType name
	/// for the number Toolbox.getIndex returns for its current name, for example "&lt;type name&gt;
	/// (5)" for index 5.
	/// </summary>
	[NaughtyAttributes.Button]
	void RenameWikiButtons()
	{
		wikiButtons = wikiButtonsGroup.GetComponentsInChildren<WikiButton>(true);
		foreach (var wb in wikiButtons)
		{
			var newName = Toolbox.getIndex(wb.name);
			wb.name = ((ItemType)newName).ToString() + " (" + newName + ")";
		}
	}
}
