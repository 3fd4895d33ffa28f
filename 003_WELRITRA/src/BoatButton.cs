/*
 * Renders one entry in the boatyard's boat list. Initialize reads its index from the object's
 * name, loads the matching BoatData, fills in the name and icon, and routes clicks to the
 * boatyard's SelectBoat. It also subscribes to onBuyBoat so the locked overlay refreshes after
 * each purchase.
 */
using NaughtyAttributes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BoatButton : MonoBehaviour
{
	public int index;

	public TextMeshProUGUI boatNameText;

	public Image boatIcon;

	public Button button;

	public GameObject notAvailable;

	public GameObject tick;

	public RectTransform rectTransform;

	public BoatData boatData;

	public bool isOnlyAvailableOnFullVersion
	{
		get
		{
			return boatData.isPaid && Game.isFreeVers;
		}
	}

	public bool isDecorativeLocked
	{
		get
		{
			// Engine boats never lock here. A decorative boat stays locked while the highest owned
			// engine index is below previousBoatRequired; for example, owning index 1 with a
			// requirement of 2 keeps it locked.
			return !boatData.isEngine && Toolbox.instance.playerBoat.GetHighestEngineBoatIndexOwned() < boatData.previousBoatRequired;
		}
	}

	public void Initialize()
	{
		index = Toolbox.getIndex(base.name);
		boatData = Toolbox.instance.boatyard.datas[index];
		boatNameText.text = boatData.boatName;
		boatIcon.sprite = boatData.icon;
		button.onClick.AddListener(delegate
		{
			SelectBoat();
		});
		Toolbox.instance.boatyard.onBuyBoat += UpdateLockedState;
		UpdateLockedState();
		SetTickActiveSelf(Toolbox.instance.boatyard.HasBoat(index));
	}

	public void UpdateLockedState()
	{
		notAvailable.SetActive(isOnlyAvailableOnFullVersion || isDecorativeLocked);
		// The overlay text is blanked when the lock comes only from the decorative rule, and kept
		// for the full-version case.
		if (notAvailable.activeSelf && !isOnlyAvailableOnFullVersion)
		{
			notAvailable.GetComponentInChildren<TMP_Text>().text = "";
		}
	}

	public void SetTickActiveSelf(bool activeSelf)
	{
		tick.SetActive(activeSelf);
	}

	public void SetColor(bool isGreen)
	{
		// true selects button_orange and false selects button_blue.
		button.image.sprite = (isGreen ? SpriteCache.instance.button_orange : SpriteCache.instance.button_blue);
	}

	private void SelectBoat()
	{
		Toolbox.instance.boatyard.SelectBoat(this);
	}

	[Button(null, EButtonEnableMode.Always)]
	private void PrintStuff()
	{
		print(Toolbox.instance.boatyard.HasBoat(index));
		print(Game.current.boatsOwned[index]);
	}
}
