/*
 * Describes one item type as a ScriptableObject: its visuals, localized name and texts, food
 * restoration values, trading, equipment stats and trait grants. The display properties resolve
 * localized strings when read and build a consumable summary from the food values. Static helpers
 * answer per-type questions, such as carry amount and jetpack fuel, without needing an asset.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.Localization;



[CreateAssetMenu(fileName = "ItemData", menuName = "ScriptableObjects/ItemData")]
public class ItemData : ScriptableObject
{
    public ItemData data;

    public string displayName { get { return nameReference.GetLocalizedString(); } }
    /// <summary>
    /// An empty reference yields an empty string without a localization lookup.
    /// </summary>
    public string displayDesc { get { return descReference.IsEmpty ? "" : descReference.GetLocalizedString(); } }
    /// <summary>
    /// Only the five restore values above zero are listed, each on its own line below a header that
    /// appears for food. For example, HungerRestored 20 and RestRestored 5 give "Can be consumed:"
    /// followed by "Hunger +20" and "Rest +5", with label text from LoadGeneralStrings.
    /// happinessRestored, SleepRestored and the buff durations are not shown.
    /// </summary>
    public string displayDesc2
    {
        get
        {
            string text = isFood ? "Can be consumed:" : "";
            if (HungerRestored > 0) text += "\n" + LoadGeneralStrings.GetKey("Hunger") + " +" + HungerRestored.ToString();
            if (ThirstRestored > 0) text += "\n" + LoadGeneralStrings.GetKey("Thirst") + " +" + ThirstRestored.ToString();
            if (MoraleRestored > 0) text += "\n" + LoadGeneralStrings.GetKey("Morale") + " +" + MoraleRestored.ToString();
            if (RestRestored > 0) text += "\n" + LoadGeneralStrings.GetKey("Rest") + " +" + RestRestored.ToString();
            if (healthRestored > 0) text += "\n" +  LoadGeneralStrings.GetKey("Health") +" +" + healthRestored.ToString();

            return text;
        }
    }

    /// <summary>
    /// A fixed value shared by every item, independent of isFood or HungerRestored.
    /// </summary>
    public float hungerRestoredForBirds => 50;

    public ItemType itemType;
    [ShowAssetPreview(64, 64)] public Sprite icon;
    [ShowAssetPreview(64, 64)] public Mesh mesh;
    public Material material;
    public LocalizedString nameReference; // display name
    public LocalizedString descReference;
    public int sortPriority;
    public bool canBeEatenAtDiningTable;

    public bool isFood;
    /// <summary>
    /// ShowIf only hides these food fields in the inspector. Their values are kept and are still
    /// read when isFood is false, as displayDesc2 does.
    /// </summary>
    [ShowIf("isFood")] public float HungerRestored;
    [ShowIf("isFood")] public float ThirstRestored;
    [ShowIf("isFood")] public float MoraleRestored;
    [ShowIf("isFood")] public float RestRestored;
    [ShowIf("isFood")] public float healthRestored;
   [ShowIf("isFood")] public float iceCreamBuffDuration;



   
    public static int GetCarryAmount(ItemType type)
    {
        return 1; // same now for every item
    }

    public int maxQuantity = 9999;

    // The colony's item data.
    public ItemCategory itemCategory;
    public string altDisplayName = "";
    public string rawDescription = "";
    public LocalizedString descriptionStringReference;
    public LocalizedString howToGetStringReference;
    public LocalizedString usesStringReference;
    /// <summary>
    /// The untranslated how-to-get note, e.g. "[traders]".
    /// </summary>
    public string HowToGetRaw = "";
    /// <summary>
    /// A null reference and an empty one both give an empty string, so callers need no null check.
    /// </summary>
    public string HowToGet => howToGetStringReference == null || howToGetStringReference.IsEmpty ? "" : howToGetStringReference.GetLocalizedString();
    public string HowToUse => usesStringReference == null || usesStringReference.IsEmpty ? "" : usesStringReference.GetLocalizedString();
    public bool canBeOwned = true;
    public bool canBeSold = true;
    public bool canShowInStorageBox = true;
    public int tradeValue;
    public int friendshipRequired;
    public int friendshipAmount;
    public int wizardExperience;
    [ShowIf("isFood")] public float happinessRestored;
    [ShowIf("isFood")] public float SleepRestored;
    [ShowIf("isFood")] public float vampiricBuffDuration;
    public int damage;
    public int maxHP;
    public bool isEquip;
    public Color equipColor = Color.white;
    public System.Collections.Generic.List<CharacterType> equipCharacterTypes = new System.Collections.Generic.List<CharacterType>();
    /// <summary>
    /// Defaults to an empty array rather than null, so loops over stats need no null check.
    /// </summary>
    public StatBonus[] stats = new StatBonus[0];
    public TraitType traitToGrant = TraitType.None;
    public int traitLevel = 1;

    /// <summary>
    /// The fuel a jetpack burns: the advanced jetpack runs on hydrogen, the others on fuel.
    /// </summary>
    public static ItemType GetFuelTypeBasedOnJetpack(ItemType jetpack)
    {
        return jetpack == ItemType.JetpackAdvanced ? ItemType.Hydrogen : ItemType.Fuel;
    }
}
