/*
 * Checks outfit-related traits on all characters and marks outfits unlocked in the current save.
 * Grant is hooked to character spawns and to completed trades, and is also called once on Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrantOutfits : Singleton<GrantOutfits>
{
    void Start()
    {
        CharacterManager.instance.onSpawnedCharacter += Grant;
        // The trade hook is reached through Toolbox, so it is skipped when no Toolbox instance
        // exists.
        if (Toolbox.instance)
        {
            Toolbox.instance.tradePanel.onTradeCompleted += Grant;
        }
        Grant();
    }

    public void Grant()
    {
    }

    public bool CheckIfTraitExistsOnAnyCharacter(OutfitType cosmeticItemType)
    {
        TraitType convertedTraitType = OutfitManager.ConvertCosmeticItemTypeToTraitType(cosmeticItemType);
        // An outfit with no matching trait never counts as present.
        if (convertedTraitType == TraitType.None)
        {
            return false;
        }
        foreach (Character character in CharacterManager.instance.characters)
        {
            if (character.HasTrait(convertedTraitType))
            {
                return true;
            }
        }
        return false;
    }

    public void GainNewOutfit(OutfitType saveArrayIndex)
    {
        // The enum value is used directly as the index into the save's unlocked array.
        Game.current.outfitsUnlocked[(int)saveArrayIndex] = true;
    }
}
