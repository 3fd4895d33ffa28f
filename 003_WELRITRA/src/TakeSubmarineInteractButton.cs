/*
 * Handles one interact button whose InteractBtnType picks the action: the rocket panel, the two
 * magic portals, the Seafly shop panels, or, by default, the submarine. A click and the saved
 * interact shortcut key both lead into Interact. Interact first bails out while the player is
 * interacting, a blocking panel is open or any cinematic is playing. The portals move the local
 * player between the top and bottom portal markers, choosing the destination by the player's
 * current height.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TakeSubmarineInteractButton : MonoBehaviour
{
	public InteractBtnType type;

	void Start()
	{
		GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
		{
			Interact();
		});

		// The label shows the configured key, so the button text matches the key that Update
		// checks.
		GetComponentInChildren<TextMeshProUGUI>().text = SaveLoad.shortcutKeys.interactKey.ToString();
	}

	void Update()
	{
		if (Input.GetKeyDown(SaveLoad.shortcutKeys.interactKey))
		{
			// When no Toolbox exists the key always works; otherwise it works only while
			// Toolbox.allowInputKeys is set.
			if (Toolbox.instance == null || Toolbox.instance.allowInputKeys)
			{
				Interact();
			}
		}
	}

	void Interact()
	{
		// Without a Toolbox, all the blocking checks below are skipped.
		if (Toolbox.instance != null)
		{
			if (Toolbox.instance.player.character.isInteracting
				|| Toolbox.instance.boatyard.isOpen
				|| Toolbox.instance.researchPanelContainer.isOpen
				|| Toolbox.instance.endCinematic.isPlayingCinematic
				|| (Toolbox.instance.wizardIsland != null && Toolbox.instance.wizardIsland.wizardIslandCinematic.isPlayingCinematic)
				|| Toolbox.instance.submarineCinematic.isPlayingCinematic)
			{
				return;
			}
		}

		if (type == InteractBtnType.Rocket)
		{
			// Once the rocket is taken this does nothing; if it is repaired, dialog 999 is shown;
			// otherwise the rocket panel is toggled.
			if (!Game.current.hasTakenRocket)
			{
				if (Game.current.hasRepairedRocket)
				{
					Dialog.instance.Display(999);
				}
				else
				{
					UIManager.instance.rocketPanelContainer.Toggle();
				}
			}
		}
		else if (type == InteractBtnType.MagicPortalBtm)
		{
			if (Game.current.hasUnlockedBottomMagicPortal)
			{
				TakeMagicPortal();
			}
			else
			{
				Dialog.displayDialog(217);
			}
		}
		else if (type == InteractBtnType.MagicPortalTop)
		{
			// Using the top portal unlocks the bottom one, so afterwards the bottom button
			// teleports instead of showing dialog 217.
			Game.current.hasUnlockedBottomMagicPortal = true;

			TakeMagicPortal();
		}
		else if (type == InteractBtnType.SeaflyUpgradeShop)
		{
			// Flips the named panel's active state on each press; the same canvas and panel are
			// looked up by name twice.
			GameObject.Find("Canvas~").transform.Find("UpgradePanel*").gameObject.SetActive(!GameObject.Find("Canvas~").transform.Find("UpgradePanel*").gameObject.activeSelf);
		}
		else if (type == InteractBtnType.SeaflySellOresShop)
		{
			GameObject.Find("Canvas~").transform.Find("SellOresPanel*").gameObject.SetActive(!GameObject.Find("Canvas~").transform.Find("SellOresPanel*").gameObject.activeSelf);
		}
		else
		{
			// Submarine and Unused both fall through to here.
			TakeSubmarine();
		}
	}

	void TakeSubmarine()
	{
		if (Game.current.hasTakenSubmarineBefore)
		{
			Toolbox.instance.underwater.TeleportBetweenLandAndSea();
		}
		else
		{
			Dialog.instance.Display(18);
		}
	}

	void TakeRocket()
	{
		OuterSpace.instance.TeleportBetweenLandAndSpace();
	}

	void TakeMagicPortal()
	{
		// Below a height of 8 the player goes to the top portal, otherwise to the bottom one; the
		// destination is 0.7 units along that portal's forward axis.
		if (LocalPlayer.instance.transform.position.y < 8)
		{
			PlayerManager.LocalPlayerInstance.playerScript.character.Teleport(WizardIsland.instance.magicPortalTop.position + WizardIsland.instance.magicPortalTop.forward * .7f);
		}
		else
		{
			PlayerManager.LocalPlayerInstance.playerScript.character.Teleport(WizardIsland.instance.magicPortalBtm.position + WizardIsland.instance.magicPortalBtm.forward * .7f);
		}
	}

	[System.Serializable]
	public enum InteractBtnType
	{
		Submarine,
		Rocket,
		MagicPortalBtm,
		MagicPortalTop,
		SeaflyUpgradeShop,
		SeaflySellOresShop,
		Unused,
	}
}
