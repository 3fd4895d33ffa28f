/*
 * One row of the wizard finder panel. At Start it finds its wizard from the index Toolbox.getIndex
 * gives for this object's name, fills the row's text and icon, and wires three buttons. Find
 * toggles the wizard's off-screen marker, Teleport moves the player to the wizard, and Talk opens
 * the wizard panel. Teleport and Talk are refused while the wizard is locked, unless developer
 * mode is on.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WizardFinderButton : MonoBehaviour
{
	public WizardData wizardData;

	public TMP_Text nameText;

	public TMP_Text descText;

	public Image icon;

	public Button findButton;

	public Button teleportButton;

	public Button talkButton;

	private int index;

	private Wizard wizard;

	private void Reset()
	{
	}

	private void Start()
	{
		index = Toolbox.getIndex(base.name);
		// Replaces any inspector value with the data of the manager's wizard at that index.
		wizardData = WizardManager.instance.wizards[index].data;
		wizard = WizardManager.instance.GetWizard(wizardData.wizardType);
		nameText.text = wizardData.wizardName;
		descText.text = wizardData.wizardDesc;
		icon.sprite = wizardData.icon;
		findButton.onClick.AddListener(ClickedFindBtn);
		teleportButton.onClick.AddListener(ClickedTeleportBtn);
		talkButton.onClick.AddListener(ClickedTalkBtn);
	}

	private void ClickedFindBtn()
	{
		OffScreenTarget component = wizard.offScreenTarget;
		component.gameObject.SetActive(!component.gameObject.activeSelf);
		if (component.gameObject.activeSelf)
		{
			StartCoroutine(ActivateIndicatorSpawnAnimCR(component));
		}
		AudioPlayer.PlaySound(SoundType.TeleportArrive);
	}

	private IEnumerator ActivateIndicatorSpawnAnimCR(OffScreenTarget target)
	{
		// Waits one frame after activation, then starts the spawn animation if the indicator
		// exists by then.
		yield return null;
		if ((bool)target.indicator)
		{
			target.indicator.SetSpawnAnimationActiveSelf(active: true);
		}
	}

	private void ClickedTeleportBtn()
	{
		if (wizard.isLocked && !Game.current.developerMode)
		{
			MessageScript.instance.DisplayMessageWithKey("Find and talk to this wizard first to unlock them.");
			return;
		}
		wizard.TeleportPlayerInFront();
		Singleton<WizardCanvas>.instance.wizardFinderPanel.SetActive(value: false);
	}

	private void ClickedTalkBtn()
	{
		if (wizard.isLocked && !Game.current.developerMode)
		{
			MessageScript.instance.DisplayMessageWithKey("Find and talk to this wizard first to unlock them.");
		}
		else
		{
			wizard.ClickedWizard();
		}
	}
}
