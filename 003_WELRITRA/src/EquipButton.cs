/*
 * Drives one equipment slot button. The slot shows either an Equip's icon, rarity colour, tier,
 * level and badges, or a blacked-out placeholder with a popup that explains why the slot is empty.
 * The slot's EquipType comes from the index in the GameObject's name, so scene object names must
 * match the enum order. Clicking a filled slot selects its item and clears its new flag; clicking
 * an empty slot closes the stats panel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EquipButton : MonoBehaviour
{
	[System.NonSerialized]
	public Equip equip;

	public EquipType equipType { get; private set; } = EquipType.None;

	public Button button;
	public Image glow;
	public Image icon;
	public Image image
	{
		get { return button.image; }
	}
	public Image tierBorder;
	public Image tierLabel;
	public TMP_Text tierText;
	public TMP_Text levelText;
	public GameObject newIndicator;
	public GameObject greenUpArrow;
	public GameObject lockIcon;

	public PopupScript popupScript;

	bool hasStarted = false;

	private bool isEmptySlot
	{
		get { return equip == null; }
	}

	/// <summary>
	/// hasStarted keeps a repeated Start from adding a second click listener.
	/// </summary>
	public void Start()
	{
		if(hasStarted)
		{
			return;
		}

		button.onClick.AddListener(ClickedBtn);

		//Check if correct EquipType with slot index
		equipType = (EquipType)Toolbox.GetIndex(name);

		hasStarted = true;
	}

	public void Reinitialize()
	{
		Initialize(equip);
	}

	/// <summary>
	/// equip must not be null, since its fields are read directly; use ShowEmptySlot for an empty
	/// slot.
	/// </summary>
	public void Initialize(Equip equip)
	{
		this.equip = equip;
		icon.sprite = EquipManager.instance.GetIcon(equip);

		//In case we show empty slot before
		icon.color = Color.white;
		tierBorder.color = tierLabel.color = glow.color = Toolbox.instance.equipManager.GetRarityColor(equip.rarity);

		tierText.text = "T" + equip.tier;
		levelText.text = "Lv." + equip.level;
		newIndicator.SetActive(equip.isNew);
		lockIcon.SetActive(equip.isLocked);
		glow.gameObject.SetActive(true);
		// The up arrow shows whenever EquipManager does not judge the item weaker than what is
		// currently worn.
		greenUpArrow.SetActive(!EquipManager.IsWeakerThanCurrent(equip));
		SetLabelActiveSelf(true);
	}

	public void ShowEmptySlot()
	{
		equip = null;
		equipType = (EquipType)Toolbox.GetIndex(name);

		// A throwaway Normal tier 3 item exists only to look up the slot's icon, but its
		// constructor still runs RecalculateStats.
		Equip equipForSprite = new Equip(equipType, Rarity.Normal, 3, 1);
		icon.sprite = EquipManager.instance.GetIcon(equipForSprite);
		icon.color = Color.black;
		newIndicator.SetActive(false);
		glow.gameObject.SetActive(false);
		greenUpArrow.SetActive(false);
		lockIcon.SetActive(false);
		SetLabelActiveSelf(false);
		popupScript.body = "";

		float distUnlocked = -1f;

		switch(equipType)
		{
			case EquipType.Pendant:
				distUnlocked = 101f;
				break;
			case EquipType.Ring:
				distUnlocked = 151f;
				break;
			case EquipType.Fishing_Rod:
				distUnlocked = 201f;
				break;
			case EquipType.Book:
				distUnlocked = 500;
				break;
		}

		// The checks run in order and each later one overwrites the popup, so the demo message
		// beats "Coming soon", which beats the distance requirement.
		if(Game.current.furthestDistance < distUnlocked)
		{
			popupScript.body = string.Format(LoadMessageStrings.GetKey("Reach {0}m to unlock"), distUnlocked);
		}

		if(!Main.instance.gameData.hasBookEquipment && equipType == EquipType.Book)
		{
			popupScript.body = LoadMessageStrings.GetKey("Coming soon.");
		}

		if(Main.instance.gameData.isDemo && Toolbox.instance.equipManager.IsEquipTypeUnavailableInDemo(equipType))
		{
			popupScript.body = LoadMessageStrings.GetKey("Only available in paid version.");
		}
	}

	void SetLabelActiveSelf(bool isActive)
	{
		tierBorder.gameObject.SetActive(isActive);
		tierLabel.gameObject.SetActive(isActive);
		tierText.gameObject.SetActive(isActive);
		levelText.gameObject.SetActive(isActive);
	}

	/// <summary>
	/// Leaving the panel marks the shown item as seen, so its new badge appears only on the first
	/// viewing.
	/// </summary>
	void OnDisable()
	{
		if(equip != null)
		{
			equip.isNew = false;
		}
	}

	void ClickedBtn()
	{
		if(equip != null)
		{
			Toolbox.instance.equipManager.equipUI.Select(equip);
			equip.isNew = false;
			newIndicator.SetActive(false);
		}
		else
		{
			Toolbox.instance.equipManager.equipUI.equipStatsUI.Close();
		}
	}
}
