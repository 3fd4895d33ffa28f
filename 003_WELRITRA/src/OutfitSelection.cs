/*
 * Lets the player step through outfitDisplayOrder during character selection, preview each outfit
 * on every character, and see whether it is still locked in the current game. Start hides the
 * outfit UI when the game data has no outfits or this is the main menu. Otherwise it caches one
 * TransformIntoChick per player skin, wires the buttons and shows the first entry. Next and
 * previous wrap the index, then UpdateOutfit applies the model, name, lock text and blockers.
 */
using NaughtyAttributes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class OutfitSelection : MonoBehaviour
{
	public CharacterSelection characterSelection;

	public GameObject clothingBlocker;

	public GameObject hairPanelBlocker;

	public GameObject outfitLockedRect;

	public TextMeshProUGUI outfitText;

	public TMP_Text outfitStaticText;

	public TMP_Text lockedText;

	public Button outfitBtn;

	public Button nextOutfitBtn;

	public Button prevOutfitBtn;

	private OutfitType currentOutfit;

	private int currentOutfitIndex;

	/// <summary>
	/// Starts empty and is filled in Start in the same order as characterSelection.playerSkins;
	/// UpdateOutfit indexes both with one counter.
	/// </summary>
	private TransformIntoChick[] transformIntoChicks = new TransformIntoChick[0];

	/// <summary>
	/// Order that the outfit buttons step through; values may repeat, and PrintOutfitEnums stops at
	/// the first zero entry it reaches.
	/// </summary>
	public OutfitType[] outfitDisplayOrder = new OutfitType[24]
	{
		(OutfitType)22016,
		(OutfitType)17408,
		(OutfitType)0,
		(OutfitType)2560,
		(OutfitType)1024,
		(OutfitType)512,
		(OutfitType)256,
		(OutfitType)1280,
		(OutfitType)30464,
		(OutfitType)13312,
		(OutfitType)7168,
		(OutfitType)17664,
		(OutfitType)44032,
		(OutfitType)31744,
		(OutfitType)59904,
		(OutfitType)14592,
		(OutfitType)0,
		(OutfitType)256,
		(OutfitType)2304,
		(OutfitType)4864,
		(OutfitType)33536,
		(OutfitType)2048,
		(OutfitType)1024,
		(OutfitType)256
	};

	/// <summary>
	/// Set by UpdateOutfit; true when the unlock condition text is non-empty.
	/// </summary>
	public bool isSelectedOutfitLocked { get; private set; }

	private void Start()
	{
		if (!Main.instance.gameData.hasOutfits || Scenes.isMainMenu)
		{
			outfitStaticText.gameObject.SetActive(value: false);
			outfitBtn.gameObject.SetActive(value: false);
			outfitLockedRect.gameObject.SetActive(value: false);
			return;
		}
		transformIntoChicks = new TransformIntoChick[characterSelection.playerSkins.Length];
		int index = 0;
		foreach (PlayerSkin playerSkin in characterSelection.playerSkins)
		{
			transformIntoChicks[index] = playerSkin.GetComponentInParent<Character>(true).transformIntoChick;
			index++;
		}
		outfitBtn.onClick.AddListener(NextOutfit);
		nextOutfitBtn.onClick.AddListener(NextOutfit);
		prevOutfitBtn.onClick.AddListener(PreviousOutfit);
		UpdateOutfit();
	}

	public void PreviousOutfit()
	{
		currentOutfitIndex--;
		// Adding the length before the modulo keeps the index non-negative: from 0 with 24
		// entries, (-1 + 24) % 24 = 23.
		currentOutfitIndex = (currentOutfitIndex + outfitDisplayOrder.Length) % outfitDisplayOrder.Length;
		currentOutfit = outfitDisplayOrder[currentOutfitIndex];
		UpdateOutfit();
	}

	public void NextOutfit()
	{
		currentOutfitIndex++;
		// From the last index 23, 24 % 24 wraps back to 0.
		currentOutfitIndex %= outfitDisplayOrder.Length;
		currentOutfit = outfitDisplayOrder[currentOutfitIndex];
		UpdateOutfit();
	}

	private string GetUnlockConditionString()
	{
		// Outfit zero needs no unlock, so it returns an empty string just as an unlocked outfit
		// does.
		if ((int)currentOutfit == 0)
		{
			return "";
		}
		// outfitsUnlocked is indexed by the outfit's integer value, so it must be longer than
		// every non-zero value in the display order.
		if (!Game.current.outfitsUnlocked[(int)currentOutfit])
		{
			return LoadGeneralStrings.GetKey("Unlocked by the cosmetic trader");
		}
		return "";
	}

	private void UpdateOutfit()
	{
		int index = 0;
		foreach (PlayerSkin playerSkin in characterSelection.playerSkins)
		{
			TransformIntoChick transformIntoChick = transformIntoChicks[index];
			// Zero ends any transform, and 1 to 13 map to a model index one lower (3 gives 2).
			// Values of 51 and above go through the trait conversion, and any other value leaves
			// the model unchanged.
			if ((int)currentOutfit == 0)
			{
				transformIntoChick.EndTransform();
			}
			else if ((int)currentOutfit > 0 && (int)currentOutfit < 14)
			{
				transformIntoChick.TransformIntoSyntyModel((int)currentOutfit - 1);
			}
			else if ((int)currentOutfit >= 51)
			{
				int polyperfectModelIndex = TraitEffects.GetPolyperfectModelIndexFromTrait(OutfitManager.ConvertCosmeticItemTypeToTraitType(currentOutfit), characterSelection.isMale);
				transformIntoChick.TransformIntoPolyperfectModel(polyperfectModelIndex);
			}
			index++;
		}
		outfitText.text = OutfitManager.GetOutfitName(currentOutfit);
		lockedText.text = GetUnlockConditionString();
		// Locked state comes from the displayed text, so any non-empty unlock string counts as
		// locked.
		isSelectedOutfitLocked = lockedText.text != "";
		outfitLockedRect.SetActive(isSelectedOutfitLocked);
		outfitText.color = (isSelectedOutfitLocked ? new Color(1f, 0.8f, 0.8f) : Color.white);
		// Clothing and hair panels are blocked whenever an outfit other than zero is selected.
		clothingBlocker.SetActive((int)currentOutfit != 0);
		hairPanelBlocker.SetActive((int)currentOutfit != 0);
	}

	/// <summary>
	/// Editor button that calls NextOutfit until it reaches a zero outfit, for at most 100 steps,
	/// which also changes the current selection. It joins the names with spaces turned into
	/// underscores and dots removed, then copies the list to the clipboard and prints it.
	/// </summary>
	[Button]
	private void PrintOutfitEnums()
	{
		string enumNames = "";
		for (int i = 0; i < 100; i++)
		{
			NextOutfit();
			if ((int)currentOutfit == 0)
			{
				break;
			}
			enumNames = enumNames + outfitText.text.Replace(" ", "_").Replace(".", "") + ", ";
		}
		GUIUtility.systemCopyBuffer = enumNames;
		MonoBehaviour.print(enumNames);
	}
}
