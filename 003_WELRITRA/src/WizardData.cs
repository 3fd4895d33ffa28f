/*
 * Asset describing one wizard: its type, which Wizard uses as its save slot, plus outfit, colour,
 * icon and localized name and description.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.Localization;

[CreateAssetMenu(fileName = "WizardData", menuName = "ScriptableObjects/WizardData")]
public class WizardData : ScriptableObject
{
	public WizardData data;

	public WizardType wizardType;

	public OutfitType outfitType;

	public Color color = Color.black;

	public LocalizedString nameKey;

	public LocalizedString descriptionKey;

	[ShowAssetPreview(64, 64)]
	public Sprite icon;

	/// <summary>
	/// Looked up through the localization system on every access.
	/// </summary>
	public string wizardName => nameKey.GetLocalizedString();

	public string wizardDesc => descriptionKey.GetLocalizedString();
}
