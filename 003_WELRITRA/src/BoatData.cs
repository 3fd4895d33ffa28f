/*
 * Asset describing one boat for the boatyard: its icon, costs, a localized name and description
 * resolved on each property read, a speed, and flags for engine, paid and the engine it requires.
 */
using NaughtyAttributes;
using UnityEngine;

[CreateAssetMenu(fileName = "Boat", menuName = "ScriptableObjects/BoatData")]
public class BoatData : ScriptableObject
{
	public BoatData data;

	public BoatType boatType;

	public Sprite icon;

	public CostData[] costDatas;

	/// <summary>
	/// The inspector shows range only for engine boats.
	/// </summary>
	[ShowIf("isEngine")]
	public int range;

	public UnityEngine.Localization.LocalizedString PotionNameStringReference;

	public UnityEngine.Localization.LocalizedString PotionDescriptionStringReference;

	public string description
	{
		get
		{
			return PotionDescriptionStringReference.GetLocalizedString();
		}
	}

	public string boatName
	{
		get
		{
			return PotionNameStringReference.GetLocalizedString();
		}
	}

	public int speed = 100;

	public bool isEngine = true;

	public bool isPaid = true;

	[Tooltip("For decorative boats, they require an engine boat to be bought")]
	public int previousBoatRequired = -1;
}
