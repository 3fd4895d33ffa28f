/*
 * Asset describing one companion type: its icon, localized name and the skill it unlocks, plus the
 * unlock rules other code reads. perkToUnlock maps each type to one skill, and CompanionManager
 * searches that mapping in reverse. requiredDistanceToUnlock and metSpecialRequirement express the
 * distance and prerequisite conditions, both read from the current save through Game.current.
 * DemoCompanions is a fixed static list of eleven types.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.Localization;

[CreateAssetMenu(fileName = "CompanionData", menuName = "ScriptableObjects/CompanionData")]
public class CompanionData : ScriptableObject
{
    public CompanionData data;
    public CompanionType companionType;
    [ShowAssetPreview] public Sprite icon;
    public LocalizedString nameReference;
    
    /// <summary>
    /// Resolves the name for the active locale on every read, so a locale change shows up without
    /// any refresh.
    /// </summary>
    public string displayName => nameReference.GetLocalizedString();


    /// <summary>
    /// Shared static array; callers see the types in exactly this order.
    /// </summary>
    public static CompanionType[] DemoCompanions = new CompanionType[]
    {
        CompanionType.Unicorn,
        CompanionType.Dolphin,
        CompanionType.Narwhal,
        CompanionType.Seal,
        CompanionType.Squid,
        CompanionType.Seahorse,
        CompanionType.Bee,
        CompanionType.Walrus,
        CompanionType.Eggling,
        CompanionType.Goldfish,
        CompanionType.Duck,
    };

    /// <summary>
    /// Gives the skill tied to this companion. CompanionManager scans all data assets through this
    /// property, both to find a skill's companion and to decide whether a skill counts as locked.
    /// Any type without a case here, including None, yields SkillId.None, which makes it unlock
    /// nothing.
    /// </summary>
    public SkillId perkToUnlock
    {
        get
        {
            switch (companionType)
            {
                case CompanionType.Unicorn      : return SkillId.Unicorn_Power;
                case CompanionType.Dolphin      : return SkillId.Dolphin_Blessing;
                case CompanionType.Narwhal      : return SkillId.Horn_Of_The_Abyss;
                case CompanionType.Seal         : return SkillId.Tough_Skin;
                case CompanionType.Platypus     : return SkillId.Platypurse;
                case CompanionType.Goldfish     : return SkillId.Goldfish_Discounts;
                case CompanionType.Squid        : return SkillId.Blinding_Fury;
                case CompanionType.Jellyfish    : return SkillId.Resurrect;
                case CompanionType.Eel          : return SkillId.The_Dark_Awakens;
                case CompanionType.Seahorse     : return SkillId.Seahorse_Elixir;
                case CompanionType.Lobster      : return SkillId.Essence_Bloom;
                case CompanionType.Pelican      : return SkillId.Pelican_Pouch;
                case CompanionType.Kingfisher   : return SkillId.Dash;
                
                case CompanionType.Walrus       : return SkillId.Hibernator;
                case CompanionType.Bee          : return SkillId.Bee_Sting;
                case CompanionType.Penguin      : return SkillId.Chill_Aura;
                case CompanionType.Crocodile    : return SkillId.Crocodile_Endurance;
                case CompanionType.Eggling      : return SkillId.Heal;
                case CompanionType.Peacock      : return SkillId.Companion_Synergy;
                case CompanionType.Bloomie      : return SkillId.Stronger_Together;
                case CompanionType.Bat          : return SkillId.Treasure_Hunter;
                case CompanionType.Lucky_Rabbit           : return SkillId.Jackpot;
                case CompanionType.Wispie       : return SkillId.Phantom_Step;
                case CompanionType.Duck         : return SkillId.Enhancement_Discounts;
                case CompanionType.Goat         : return SkillId.Earlier_Enhancements;
                case CompanionType.Parrot       : return SkillId.Critical_Overflow;
                case CompanionType.Macaw        : return SkillId.Critical_Overflow2;
                case CompanionType.Pig          : return SkillId.Temper_Tamer;
                case CompanionType.Sheep        : return SkillId.Counting_Sheep;
                case CompanionType.Crab         : return SkillId.Rain_Dance;
                case CompanionType.Owl          : return SkillId.Owls_Foresight;
                case CompanionType.Stingray     : return SkillId.Experienced;
                case CompanionType.Axolotl      : return SkillId.Epiphany;
                case CompanionType.Cat          : return SkillId.Predator;
                case CompanionType.Dog          : return SkillId.Manual_Loot;
                case CompanionType.Butterflies  : return SkillId.Butterflies;
                case CompanionType.Sproutling   : return SkillId.Macho_Turtle;
                case CompanionType.Mushroom     : return SkillId.Enlightened;
                case CompanionType.Alpaca       : return SkillId.Fluff_Therapy;
                case CompanionType.Chameleon    : return SkillId.Chameleon;
            }
            return SkillId.None;
        }
    }

    /// <summary>
    /// Distance a player must reach before this companion is offered. Once the save has any
    /// ascension, every companion needs 0. Types without a case here also need 0, e.g. Unicorn.
    /// </summary>
    public int requiredDistanceToUnlock
    {
        get
        {
            if (Game.current.ascensions > 0)
            {
                return 0;
            }
            
            switch (companionType)
            {
                // Cases share a result by falling through; e.g. Lobster and Squid both need 50.
                case CompanionType.Lobster:
                case CompanionType.Squid: 
                    return 50; 
                
                case CompanionType.Eel:
                    return 100;
                
                case CompanionType.Seahorse:
                case CompanionType.Duck:
                case CompanionType.Goat:
                    return 150;
                
                case CompanionType.Wispie:
                case CompanionType.Jellyfish:
                case CompanionType.Pelican:
                    return 200;
                
                case CompanionType.Walrus:
                    return 300;
                
                case CompanionType.Butterflies: 
                    return Game.current.ascensions < 5 ? 1000 : 300;
                
                case CompanionType.Parrot:
                    return 400;
                
                case CompanionType.Macaw:
                case CompanionType.Pig:
                    return 500;
            }

            return 0;
        }
    }

    /// <summary>
    /// Extra condition besides distance. Macaw needs Parrot already in the current save; every
    /// other type passes.
    /// </summary>
    public bool metSpecialRequirement
    {
        get
        {
            if (companionType == CompanionType.Macaw)
            {
                return Game.current.HasCompanion(CompanionType.Parrot);
            }
            
            return true;
        }
    }
}
