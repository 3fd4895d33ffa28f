/*
 * Displays one cooldown or duration timer of a character as a whole number and a popup, with the
 * timer chosen by this object's name. SetCharacter must be called first; after that LateUpdate
 * refreshes it each frame and hides the icon once the character is null.
 */
using TMPro;
using UnityEngine;

public class CharCooldownIcon : MonoBehaviour
{
	public void SetCharacter(Character c)
	{
		this.character = c;
		// The popup title is only overwritten when a localized string is assigned, so an empty one
		// keeps the popup's existing title.
		if (!this.popupScriptTitle.IsEmpty)
		{
			this.popupScript.title = this.popupScriptTitle.GetLocalizedString();
		}
		this.UpdateUI();
	}

	private void LateUpdate()
	{
		if (this.character == null)
		{
			base.gameObject.SetActive(false);
			return;
		}
		this.UpdateUI();
	}

	private void UpdateUI()
	{
		// The timer index is resolved from the object name once and cached; -1 marks it as not yet
		// resolved.
		if (this.index == -1)
		{
			this.index = Toolbox.getIndex(base.name);
		}
		// Indices outside 0–6 leave the value at zero, and clone and skeleton timers read zero
		// when that state is off.
		float value = 0f;
		switch (this.index)
		{
		case 0:
			value = this.character.danceCooldown;
			break;
		case 1:
			value = this.character.prayCooldown;
			break;
		case 2:
			value = this.character.barCooldown;
			break;
		case 3:
			value = this.character.rideBullCooldown;
			break;
		case 4:
			value = (this.character.isClone ? this.character.cloneDuration : 0f);
			break;
		case 5:
			value = this.character.gazeboCooldown;
			break;
		case 6:
			value = (this.character.isSkeleton ? this.character.skeletonDuration : 0f);
			break;
		}
		// The popup shows only while time remains; CeilToInt rounds 2.3 seconds up to 3, so a
		// timer reads 0 only at zero or below.
		this.popupScript.gameObject.SetActive(value > 0f);
		if (this.index == 4)
		{
			this.popupScript.body = LoadMessageStrings.GetKey("Duration") + ": " + Mathf.CeilToInt(value).ToString() + " <sprite name=Time>";
		}
		else
		{
			this.popupScript.body = LoadMessageStrings.GetKey("Cooldown") + ": " + Mathf.CeilToInt(value).ToString() + " <sprite name=Time>";
		}
		this.cooldownText.text = Mathf.CeilToInt(value).ToString();
	}

	private Character character;

	public UnityEngine.Localization.LocalizedString popupScriptTitle;

	public PopupScript popupScript;

	public TMP_Text cooldownText;

	private int index = -1;
}
