public enum LootType
{
	Coin,
	Equip,
	Essence,
	Dark_Matter,
	Potion,
	Exp,
	Purplesand
};

/// <summary>
/// Values follow declaration order from 0 (Normal) to 6 (Ancient), so inserting a member shifts
/// every later value and any stored or compared number.
/// </summary>
public enum Rarity
{
	Normal,
	Uncommon,
	Rare,
	Epic,
	Legendary,
	Mystic,
	Ancient
};

public enum PopupDirection
{
	DontOverride,
	Automatic,
	TopLeft,
	TopMiddle,
	TopRight,
	MiddleLeft,
	Center,
	MiddleRight,
	BottomLeft,
	BottomMiddle,
	BottomRight
}
/// <summary>
/// Traits are grouped in numbered bands: 0 to 24, 1020 to 1061, 1414 onward and 2000 onward.
/// Members without an explicit value count up from the previous one, so Skeleton is 1415 and
/// Fulfilled is 2001.
/// </summary>
public enum TraitType {
  None = 0,
  Chef = 1,
  Athlete = 2,
  Plumber = 3,
  Diver = 4,
  Harvestor = 5,
  Frugal = 6,
  Rain_Lover = 7,
  Medic = 8,
  Jolly = 9,
  Super = 10,
  Morning_Lark = 11,
  Night_Owl = 12,
  Bartender = 13,
  Crafter = 14,
  Insomniac = 15,
  Explorer = 16,
  Soldier = 17,
  Librarian = 18,
  Wizard = 19,
  Big_Hands = 20,
  Barista = 21,
  Fishing_Expert = 22,
  Rancher = 23,
  /// <summary>
  /// Last and the other end markers (LAST_USELESS_TRAIT, MAX_PLAYER_TRAIT, LastBirdTrait) sit right
  /// after their band, so a new trait added after one of them falls outside that band.
  /// </summary>
  Last = 24,

  NonePlayer = 1020,
  Perfectionist = 1021,
  Procrastinator = 1022,
  Dreamer = 1023,
  Hopeless_Believer = 1024,
  Grumpy = 1025,
  Photographer = 1026,
  Melancholic = 1027,
  Music_Lover = 1028,
  Anencephalic = 1029,
  Unlucky = 1030,
  Exploiter = 1031,
  LAST_USELESS_TRAIT = 1032,
  Impeccable_Digestion = 1040,
  Strong_Gut = 1041,
  Wood_Lover = 1042,
  Nerdy_Brainiac = 1043,
  Fishy = 1044,
  Sunbather = 1045,
  Architect = 1046,
  Charismatic = 1047,
  Micromanager = 1048,
  Caffeine_Lover = 1049,
  I_See_Gulls = 1050,
  Ornithologist = 1051,
  Parrot_Lover = 1052,
  Terminator = 1053,
  Magic_Stomach = 1054,
  Electrician = 1055,
  Environmentalist = 1056,
  Invincible = 1057,
  Overambitious = 1058,
  Dog_Lover = 1059,
  Super_Chef = 1060,
  MAX_PLAYER_TRAIT = 1061,

  /// <summary>
  /// This band has no end marker, and Sailor_Player is 1420.
  /// </summary>
  PTSD = 1414,
  Skeleton,
  Sailor,
  Zoologist,
  Moonglow,
  Aquaman,
  Sailor_Player,

  BigClaws = 2000,
  Fulfilled,
  Speedy,
  Forager,
  Barbeque,
  Hoarder,
  Pooper,
  Lover,
  Cleaner,
  Magnetic,
  Enchanted,
  DustCollector,
  Rainbow,
  Glowy,
  LastBirdTrait
};

public enum CharacterType {
  /// <summary>
  /// Whale takes 0 because it follows -1.
  /// </summary>
  DeadHuman = -1,
  Whale,
  Human,
  Parrot,
  Caique,
  Bot,
  Kewi,
};
public enum CompanionType {
  None = -1,
  Turtle,
  Unicorn,
  Dolphin,
  Narwhal,
  Seal,
  Platypus,
  Goldfish,
  Squid,
  Jellyfish,
  Eel,
  Seahorse,
  Lobster,
  Pelican,
  Kingfisher,
  Walrus,
  Bee,
  Crocodile,
  Eggling,
  Penguin,
  Peacock,
  Bloomie,
  Bat,
  Lucky_Rabbit,
  Wispie,
  Duck,
  Goat,
  Parrot,
  Pig,
  Sheep,
  Crab,
  Owl,
  Stingray,
  Axolotl,
  Cat,
  Dog,
  Butterflies,
  Macaw,
  Sproutling,
  Mushroom,
  Alpaca,
  /// <summary>
  /// Chameleon comes after Last, so it takes Last + 1 and is outside any range that ends at Last.
  /// </summary>
  Last,
  Chameleon,
};
public enum ItemType {
  Any = -2,
  None = -1,
  Gold = 0,
  Experience,
  Skill_Point,
  Shard,
  Essence,
  Dark_Matter,
  Darkness,
  Coral,
  Potion,
  Pearl,
  Shiny_Pearl,
  Dreamsand,
  Purplesand,
  Wood,
  Water,
  Damage,
  Health,
  Mana,
  HP_Regen,
  MP_Regen
};
public enum FishingUpgradeType {
  FishQuality,
  FishingSpeed,
  InventorySlots,
  FishValue,
  SellInterval,
  ExtraFishChance,
  Accuracy,
  PearlChance,
  ShinyPearlChance,
  StarfishChance,
  Muscle_Memory,
  Net
};
public enum FishType {
  None = -1,
  Wonderful,
  Fabulous,
  Slimy,
  Strong,
  Chocolatey,
  /// <summary>
  /// Last is 5. Junk jumps to 10, so Starfish is 11, and both are past Last.
  /// </summary>
  Last,
  Junk = 10,
  Starfish
};
public enum StatType {
  None = -1,
  Cooking,
  Diving,
  Farming,
  Looting,
  Scavenging,
  Defense,
  Speed,
  Adrenalin,
  Magic,
  Ranching,
  Smithing,
  Last
};
public enum ResearchType {
  None = -1,
  Agriculture,
  Charcoal_Maker,
  Hot_Air_Balloons,
  Housing,
  Mining,
  Crafting,
  Power_Generation,
  Magnets,
  Spacious_Homes,
  Harvestor,
  Fertilizer,
  Cabbage_Fertilizer,
  Berry_Fertilizer,
  Marketplace,
  Mutation,
  Longer_Buffs,
  Double_Caique_Traits,
  Last,
  I,
  J,
  K,
  V,
  X,
  Y,
  Z
};
public enum MultiplayerRegion
{
	BestRegionOutsideChina,
	US,
	Shanghai,
	HongKong2,
	SelfHosted,
	HongKong
};
public enum ChallengeId
{
  None=-1,
  LoneFlock,
  EscalatingTribute,
  SkillCap,
  Equipless,
  OneLife,
  FixedSpeed,
};
public enum PlayerSkinType {
  Male,
  Female,
  Whale,
  Unicorn,
  Dragon
};
public enum PerkType {
  Skills, Passives, Ascension
};
public enum HomeUpgradeType {
  DreamsandRate,
  Gold,
  Damage,
  Health,
  Mana,
  HP_Regen,
  MP_Regen,
  Darkness,
  ExperienceGain,
  Last_Passive,

  /// <summary>
  /// Item upgrades start at 100, which keeps them apart from the passive upgrades ending at
  /// Last_Passive (9).
  /// </summary>
  Skill_Point = 100,
  GoldItemType,
  EssenceItemType,
  DarknessItemType,
  Potion,
  Experience_Item,
  Pearl,
  Last_Item,
};
public enum EquipType {
  None = -1,
  Hat,
  Shoulderpad,
  Topwear,
  Pants,
  Glove,
  Shoe,
  Belt,
  Cape,
  Pendant,
  Ring,
  Fishing_Rod,
  Book,
};
public enum EnemyType {
  Normal,
  HermitKing,
  NaturalSentinel,
  SummonedSentinel,
  DarkBoss,
  Treasure_Chest,
  Guardian,
};
public enum NoteType
{
	Research, Death, Custom
};
public enum NeedType
{
	None = -1,
	Hunger, Thirst, Morale, Rest, Health,
	Electricity,
	Ice_Cream_Buff
};
public enum JobStatus
{
	GoingToSource,
	GoingToDestination
};
