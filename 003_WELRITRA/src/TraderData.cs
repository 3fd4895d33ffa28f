/*
 * An asset describing one trader: its type, icon, boat prefab, display name, restock and arrival
 * rules, and the cost to summon it at once.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.Localization;

[CreateAssetMenu(fileName = "Trader", menuName = "ScriptableObjects/TraderData")]
public class TraderData : ScriptableObject {
	public TraderData data;
	public TraderType traderType;
	public OutfitType outfitType;

	public LocalizedString nameKey;


	[ShowAssetPreview(64, 64)]
	public Sprite icon;

	[ShowAssetPreview(64, 64)]
	public Boat prefab;

	[SerializeField, Tooltip("Whether this trader's boat is allowed to spawn at the lighthouse. False for Cattleman as he is on Cow Island and does not appear at lighthouse")]
	private bool canAppear = true;
	public bool hasBoatAndCanBeDismissed = true;

	/// <summary>
	/// Returns the localized name when localization is on, otherwise the TraderType enum name.
	/// </summary>
	public string traderName {
		get {
			if(Game.useLocalization) {
				return nameKey.GetLocalizedString();
			}
			return traderType.ToString();
		}
	}

	[Tooltip("")]
	public bool restockInventoryWhenDayEnds;

	/// <summary>
	/// Sally is hidden whenever the cosmetic trader feature is off, regardless of the serialized
	/// canAppear.
	/// </summary>
	public bool CanAppear {
		get {
			if(traderType == TraderType.Sally && !Main.instance.gameData.hasCosmeticTrader) return false;
			return canAppear;
		}
	}

	[Tooltip("Cost to instantly make this trader come")]
	public CostData instantArriveCostData;
}
