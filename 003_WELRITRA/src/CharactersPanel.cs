/*
 * Lists the characters of one chosen type by reusing a fixed set of buttons in a scroll view, and
 * tints the ones tied to the selected building or prop. open picks the type from context, and
 * SetCharacterType rebuilds the sort buttons before calling RefreshCharacterButtons.
 * RefreshCharacterButtons filters characters into charactersToShow and gives the scroll view the
 * element count. UpdatePanelsInScrollViewWELRITRA, which the scroll view also calls back, fills
 * each button from the element at currentElementAtTop plus that button's slot. Dead settlers are
 * read from Game.current.deadSettlers instead of the filtered list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CharactersPanel : MonoBehaviour
{
	/// <summary>
	/// activeInHierarchy also reads false when a parent object is inactive.
	/// </summary>
	public bool isOpen
	{
		get
		{
			return base.gameObject.activeInHierarchy;
		}
	}

	private void Start()
	{
		this.cm = CharacterManager.instance;
		// currentCharacterType starts as DeadSettler, so a panel with no type chosen before Start
		// switches to settlers.
		if (this.currentCharacterType == CharacterType.DeadSettler)
		{
			this.SetCharacterType(CharacterType.Settler);
		}
		// Registering this callback makes scrolling refill the buttons with the newly visible
		// elements.
		this.scrollViewWELRITRA.onUpdateUI = new ScrollViewWELRITRA.OnUpdateUI(this.UpdatePanelsInScrollViewWELRITRA);
	}

	public void Reopen()
	{
		// Reopen keeps the assign mode but always passes false for the rocket flag.
		this.open(this.isAssigningSettler, false);
	}

	public void open(bool _isAssigningSettler = false, bool isAssigningToRocket = false)
	{
		this.isAssigningSettler = _isAssigningSettler;
		// In assign mode the type comes from context: settlers in the boathouse or for a rocket,
		// otherwise the selected building's worker type. If no building is selected, the type
		// stays as it was and nothing is refreshed here.
		if (this.isAssigningSettler)
		{
			if (Scenes.isBoathouseScene)
			{
				this.SetCharacterType(CharacterType.Settler);
			}
			else if (isAssigningToRocket)
			{
				this.SetCharacterType(CharacterType.Settler);
			}
			else if (Toolbox.instance.buildingManager.selectedBuilding != null)
			{
				this.SetCharacterType(Toolbox.instance.buildingManager.selectedBuilding.data.workerType);
			}
		}
		else
		{
			this.RefreshCharacterButtons();
		}
		base.gameObject.SetActive(true);
	}

	public void close()
	{
		base.gameObject.SetActive(false);
	}

	private void Update()
	{
		// The count text is cleared every frame.
		this.countText.text = "";
		foreach (CharacterButton characterButton in this.characterButtons)
		{
			if (characterButton.gameObject.activeSelf)
			{
				bool flag = false;
				// The null checks stop an unassigned character from matching when nothing is
				// selected, because null equals null. A building match is tested first, then a
				// prop match.
				if (characterButton.character != null && characterButton.character.assignedBuilding != null && characterButton.character.assignedBuilding == Toolbox.instance.buildingManager.selectedBuilding)
				{
					flag = true;
				}
				else if (characterButton.character != null && characterButton.character.assignedProp != null && characterButton.character.assignedProp == PlaceObjects.instance.selectedObj)
				{
					flag = true;
				}
				// Dead settlers are never highlighted. Matches get a green tint and all others
				// black, both with the same alpha.
				if (!this.showDeadSettlers && flag)
				{
					characterButton.image.color = new Color(0f, 0.65f, 0.1f, 0.58823526f);
				}
				else
				{
					characterButton.image.color = new Color(0f, 0f, 0f, 0.58823526f);
				}
			}
		}
	}

	public void SetCharacterType(CharacterType charType)
	{
		this.showDeadSettlers = (charType == CharacterType.DeadSettler);
		this.sortButtonsGroup.SetActive(charType != CharacterType.DeadSettler);
		this.currentCharacterType = charType;
		this.HideSortButtons();
		// Types without a branch here, such as GoldenPheasant or DeadSettler, end up with no sort
		// buttons.
		this.statsToShow = new ItemType[0];
		if (charType == CharacterType.Settler)
		{
			this.statsToShow = new ItemType[]
			{
				ItemType.SettlerStatsButton,
				ItemType.CombatStatsButton,
				ItemType.GatheringStatsButton,
				ItemType.HappinessButton,
				ItemType.LikeDislikeButton
			};
		}
		else if (charType == CharacterType.Golem)
		{
			this.statsToShow = new ItemType[]
			{
				ItemType.EfficiencyButton
			};
		}
		else if (charType == CharacterType.Parrot)
		{
			this.statsToShow = new ItemType[]
			{
				ItemType.LikeButton
			};
		}
		else if (charType == CharacterType.Peacock)
		{
			this.statsToShow = new ItemType[]
			{
				ItemType.LikeButton,
				ItemType.GrowingSpeed
			};
		}
		else if (charType == CharacterType.Flamingo)
		{
			this.statsToShow = new ItemType[]
			{
				ItemType.LikeButton
			};
		}
		for (int i = 0; i < this.statsToShow.Length; i++)
		{
			this.ShowSortButton(this.statsToShow[i]);
		}
		this.RefreshCharacterButtons();
		// The tab buttons are fetched once, including inactive children. The empty-array
		// initializer is what triggers this lookup.
		if (this.charTypeButtons.Length == 0)
		{
			this.charTypeButtons = base.GetComponentsInChildren<SelectCharTypeBtn>(true);
		}
		foreach (SelectCharTypeBtn selectCharTypeBtn in this.charTypeButtons)
		{
			selectCharTypeBtn.tabButton.SetSelected(selectCharTypeBtn.characterType == charType);
		}
	}

	public void RefreshCharacterButtons()
	{
		// Buttons are gathered from the group only when the array is empty, for example when none
		// were assigned in the inspector.
		if (this.characterButtons.Length == 0)
		{
			this.characterButtons = this.characterButtonsGroup.GetComponentsInChildren<CharacterButton>(true);
		}
		this.charactersToShow = new List<Character>();
		// Bird types come straight from their bird manager, with no clone or island filtering.
		if (this.currentCharacterType == CharacterType.Parrot || this.currentCharacterType == CharacterType.Peacock || this.currentCharacterType == CharacterType.GoldenPheasant || this.currentCharacterType == CharacterType.Flamingo)
		{
			ParrotManager birdManager = BirdManager.GetBirdManager(this.currentCharacterType);
			foreach (Parrot parrot in birdManager.parrots)
			{
				this.charactersToShow.Add(parrot.character);
			}
		}
		else if (!this.showDeadSettlers)
		{
			// Only reached when not showing dead settlers. In dead-settler mode the list stays
			// empty and the count comes from deadSettlers.
			foreach (Character character in CharacterManager.instance.characters)
			{
				bool flag = character.characterType == this.currentCharacterType && !character.isClone;
				// When assigning to a non-rocket building in the game scene, only characters on
				// that building's island or able to transfer between islands pass.
				if (this.isAssigningSettler && Scenes.isGameScene && Toolbox.instance.buildingManager.selectedBuilding != null && Toolbox.instance.buildingManager.selectedBuilding.data.buildingType != BuildingType.Rocket)
				{
					flag &= (character.island == Toolbox.instance.buildingManager.selectedBuilding.island || character.canTransferBetweenIslands);
				}
				// Unless the merge setting is on, when currentIsland is 7 only characters on that
				// island pass.
				if (!Main.instance.gameData.mergeFishingVillageAndMainDockSettlersInCharacterPanel && Game.current.currentIsland == 7)
				{
					flag &= (character.island == Game.current.currentIsland);
				}
				if (flag)
				{
					this.charactersToShow.Add(character);
				}
			}
		}
		// Element count drives how far the scroll view can scroll.
		this.scrollViewWELRITRA.SetElementCount(this.showDeadSettlers ? Game.current.deadSettlers.Count : this.charactersToShow.Count);
		this.UpdatePanelsInScrollViewWELRITRA();
	}

	private void UpdatePanelsInScrollViewWELRITRA()
	{
		// slot counts every button, active or not, so it matches the button's position in the
		// array. For example, with the top element at 5, the button at slot 2 shows element 7.
		int slot = 0;
		foreach (CharacterButton characterButton in this.characterButtons)
		{
			if (!this.showDeadSettlers)
			{
				// Inactive buttons and slots past the end of the list are left unchanged.
				if (characterButton.gameObject.activeSelf && this.charactersToShow.Count > slot + this.scrollViewWELRITRA.currentElementAtTop)
				{
					characterButton.SetCharacter(this.charactersToShow[slot + this.scrollViewWELRITRA.currentElementAtTop]);
				}
			}
			else if (characterButton.gameObject.activeSelf && Game.current.deadSettlers.Count > slot + this.scrollViewWELRITRA.currentElementAtTop)
			{
				characterButton.SetDeadCharacter(Game.current.deadSettlers[slot + this.scrollViewWELRITRA.currentElementAtTop]);
			}
			slot++;
		}
	}

	public void ShowSortButton(ItemType stat)
	{
		// Each stat maps to a fixed index into sortButtons. Stats without a case, which includes
		// every stat in the settler list, fall to default and show nothing.
		switch (stat)
		{
		case ItemType.LikeButton:
			this.sortButtons[0].gameObject.SetActive(true);
			return;
		case ItemType.GrowingSpeed:
			this.sortButtons[2].gameObject.SetActive(true);
			return;
		case ItemType.StrengthButton:
			this.sortButtons[1].gameObject.SetActive(true);
			return;
		case ItemType.SpeedButton:
			this.sortButtons[3].gameObject.SetActive(true);
			return;
		case ItemType.EfficiencyButton:
			this.sortButtons[4].gameObject.SetActive(true);
			return;
		default:
			return;
		}
	}

	public void HideSortButtons()
	{
		foreach (SortButton sortButton in this.sortButtons)
		{
			sortButton.gameObject.SetActive(false);
		}
	}

	public TextMeshProUGUI countText;

	public GameObject sortButtonsGroup;

	public Transform characterButtonsGroup;

	public CharacterButton[] characterButtons;

	public SortButton[] sortButtons;

	public ScrollViewWELRITRA scrollViewWELRITRA;

	public GameObject characterButtonPrefab;

	[Header("Auto assigned at runtime")]
	public bool isAssigningSettler;

	public ItemType[] statsToShow;

	private CharacterManager cm;

	public CharacterType currentCharacterType { get; private set; } = CharacterType.DeadSettler;

	private bool showDeadSettlers;

	private List<Character> charactersToShow = new List<Character>();

	private SelectCharTypeBtn[] charTypeButtons = new SelectCharTypeBtn[0];
}
