/*
 * Fills a trader's inventory with the goods it offers and opens trading when the player talks to
 * it. InitializeTraderItemsToSell empties the Inventory and copies the type from traderData. It
 * then adds a stock list chosen by trader type, with random amounts and progress-based extras, and
 * finally adds shared items such as the housing blueprint, candles and the trader's own outfit
 * book. Traders flagged initializeItemsOnStart stock themselves in Start and again at each end of
 * day if their data asks for it; others depend on a caller such as
 * TraderManager.InitializeNewTrader. Talk picks a first-meeting dialog or opens the trade panel.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.Events;
using System.Linq;
using Photon.Pun;
using Steamworks;

[RequireComponent(typeof(Inventory))]
public class Trader : MonoBehaviour {

	[Tooltip("If true, populates the inventory in Start() and restocks inventory at the end of the day. True for Cattleman but false for boat traders as they populate from BoatManager.SpawnNewTrader")]
	public bool initializeItemsOnStart;
	public TraderData traderData;
	public Inventory inventory; // contains items available for trade

	// Run time assigned
	TraderType traderType;
	/// <summary>
	/// traderType is set only in InitializeTraderItemsToSell, so this index and Talk use the enum's
	/// default value until that method has run.
	/// </summary>
	int traderIndex => (int)traderType;

	void Start() {
		if(initializeItemsOnStart) {
			InitializeTraderItemsToSell();
			// The handler is subscribed only under this flag, and OnDestroy unsubscribes under the
			// same flag. The two must stay in step so Sun keeps no handler for a destroyed trader.
			Sun.instance.onEndOfDay += RestockInventory;
		}
	}

	void OnDestroy() {
		if(initializeItemsOnStart) {
			Sun.instance.onEndOfDay -= RestockInventory;
		}
	}

	// Note: This will normally never be called for traders that arrived by boat, as the game
	// does not keep track of their inventory once they leave. In other words, their inventory 
	// is re-initialized from BoatManager.SpawnNewTrader(). This method here is primarily for
	// Cattleman Josh who never leaves.
	void RestockInventory() {
		if(traderData.restockInventoryWhenDayEnds) {
			InitializeTraderItemsToSell();
		}
	}

	public void InitializeTraderItemsToSell() {
		// Restocking replaces the old stock rather than adding to it, so amounts never pile up
		// across days.
		inventory.Empty(); // Always empty inventory when rolling new trader 

		traderType = traderData.traderType;
		// The housing blueprint is offered only while the player hasn't unlocked house building,
		// the feature is enabled, and the game runs offline.
		bool shouldDropBlueprintIfPossible = !Game.current.hasUnlockedHouseBuildingSystem
			&& Main.instance.gameData.hasHouseBuildingSystem
			&& PhotonNetwork.OfflineMode;
		
		// Allowed traders are Cattleman, or any trader if allTradersSellHBSBlueprint
		shouldDropBlueprintIfPossible &= (traderType == TraderType.Cattleman_Josh)
			|| Main.instance.gameData.allTradersSellHBSBlueprint;

		if(traderType == TraderType.Farmer) {
			// UnityEngine.Random.Range with int arguments excludes the upper bound, so Range(0, 2)
			// is a coin flip and Range(6, 9) gives 6 to 8.
			inventory.AddItem((UnityEngine.Random.Range(0, 2) == 0 ? ItemType.Fish_Pufferfish : ItemType.Fish_Salmon), UnityEngine.Random.Range(6, 9));
			inventory.AddItem((UnityEngine.Random.Range(0, 2) == 0 ? ItemType.Recipe_Food_GarlicPufferfishSoup : ItemType.Recipe_Food_RoyalJelly), UnityEngine.Random.Range(8, 11));	
			inventory.AddItem((UnityEngine.Random.Range(0, 2) == 0 ? ItemType.Fish_Seahorse : ItemType.Fish_Napoleon), UnityEngine.Random.Range(8, 11));
			inventory.AddItem(ItemType.Ale, UnityEngine.Random.Range(14, 17));
			// Range(-3, 21) yields -3 to 20. The four results from -3 to 0 add no trumpets, so
			// about one restock in six has none.
			int trumpets = UnityEngine.Random.Range(-3, 21);
			if(trumpets > 0) {
				inventory.AddItem(ItemType.Trumpet, trumpets);
			}
			// Golden retriever is sold by the farmer. Only allows 1 at a time.
			if(!Game.current.hasBoughtGoldenRetrieverFromFarmer) {
				inventory.AddItem(ItemType.Golden_Retriever_Dog, 1);
			}
			// Havencat only allows 1 at a time, and player must first have bought the Golden retriever from the farmer
			if(!Game.current.hasBoughtHavencatFromFarmer && Game.current.hasBoughtGoldenRetrieverFromFarmer) {
				inventory.AddItem(ItemType.Unique_Havencat, 1);
			}
			// Range(0, 3) == 0 holds one time in three, so cane appears about a third of the time
			// and mutton otherwise.
			if(UnityEngine.Random.Range(0, 3) == 0) {
				inventory.AddItem(ItemType.Cane, UnityEngine.Random.Range(4, 21));
			} else {
				inventory.AddItem(ItemType.Mutton, UnityEngine.Random.Range(4, 21));
			}
			if(UnityEngine.Random.Range(0, 3) == 0) {
				inventory.AddItem(ItemType.Apple, UnityEngine.Random.Range(14, 17));
			} else {
				inventory.AddItem(ItemType.Cactus, UnityEngine.Random.Range(4, 10));
			}
			// Arrows come in 10 to 19 once the research is done; otherwise the trader stocks a
			// single one.
			if(Game.current.CheckIfHasResearched(ResearchType.Arrows_and_Ammunition)) {
				inventory.AddItem(ItemType.Arrow, UnityEngine.Random.Range(10, 20));
			} else {
				inventory.AddItem(ItemType.Arrow, 1);
			}
			inventory.AddItem(ItemType.Rice, UnityEngine.Random.Range(4, 7));
			if(Main.instance.gameData.hasBirdPets) {
				inventory.AddItem(ItemType.Critters_Wren, UnityEngine.Random.Range(4, 10));
			}
		} else if(traderType == TraderType.Scientist) {
			// When player hasn't built submarine, stock less of everything 
			if(!Game.current.hasBuiltSubmarine) {
				inventory.AddItem(ItemType.Chest_TierWooden, 2);
			} else {
				inventory.AddItem(ItemType.Chest_TierWooden, UnityEngine.Random.Range(1, 4));
			}			
			// With a submarine, drills and ladders come in 20 to 39 each instead of 4 to 7.
			int multiplier = Game.current.hasBuiltSubmarine ? 5 : 1;
			inventory.AddItem(ItemType.Drill_DiamondTier2, UnityEngine.Random.Range(4 * multiplier, 8 * multiplier));
			inventory.AddItem(ItemType.Ladder_MetalTierWooden, UnityEngine.Random.Range(4 * multiplier, 8 * multiplier));

			// Buy Drone. Only if drones are available and player has built submarine
			if(Main.instance.gameData.hasDrones && Game.current.hasBuiltSubmarine) {
				inventory.AddItem(ItemType.Drone_2, UnityEngine.Random.Range(4, 11));
			}
			if(Game.current.hasBuiltSubmarine) {			
				inventory.AddItem(ItemType.Magic_Wool, UnityEngine.Random.Range(4, 16));
				if(Main.instance.gameData.hasDrones) {
					inventory.AddItem(ItemType.Drone_Repair, UnityEngine.Random.Range(1, 5));				
				}
				// Gunpowder comes in 2 to 7 with Bombs researched, otherwise 1 to 3.
				inventory.AddItem(ItemType.Gunpowder, Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Bombs)
						? UnityEngine.Random.Range(2, 8)
						: UnityEngine.Random.Range(1, 4));
			}
			inventory.AddItem(ItemType.Scroll, 1);
		} else if(traderType == TraderType.Lone_Blacksmith) {
			inventory.AddItem(ItemType.Log, UnityEngine.Random.Range(40, 101));

			// Stock iron only when player has built submarine
			if(Game.current.hasBuiltSubmarine) {
				// Iron starts at 120 to 250 and gains 100 for each of six researches, so it
				// reaches up to 850 once all are done.
				int base_ = UnityEngine.Random.Range(120, 251);
				if(Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Melee_Weapons)) {
					base_ += 100;
				}
				if(Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Farming)) {
					base_ += 100;
				}
				if(Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Bombs)) {
					base_ += 100;
				}
				if(Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Machines)) {
					base_ += 100;
				}
				if(Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Equipment)) {
					base_ += 100;
				}
				if(Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Armory)) {
					base_ += 100;
				}
				inventory.AddItem(ItemType.Iron, base_);
			}
			inventory.AddItem(ItemType.Coal, UnityEngine.Random.Range(1, 5));

			// Teleport blueprint
			if(Inventory.instance.getItemCount(ItemType.Blueprint_Teleport) == 0) {
				inventory.AddItem(ItemType.Blueprint_Teleport, 1);
			}
			// Buy Drone, only when drones are available
			if(Main.instance.gameData.hasDrones) {
				inventory.AddItem(ItemType.Drone_2, UnityEngine.Random.Range(2, 5));
			}
			// Buy Jetpacks only when jetpacks are available and not owned yet
			if(Main.instance.gameData.hasJetpack) {
				// Jetpack 1 is offered only if no jetpack is owned, and jetpack 2 only if that one
				// isn't owned.
				if(!InventoryBonuses.instance.hasAnyJetpack) {
					inventory.AddItem(ItemType.Jetpack_1, 1);
				}
				if(!InventoryBonuses.instance.hasJetpack2) {
					inventory.AddItem(ItemType.Jetpack_2, 1);
				}	
			}
		} else if(traderType == TraderType.Dr_Squid) {
			inventory.AddItem(ItemType.Book_SquidDeath, UnityEngine.Random.Range(4, 7));
			inventory.AddItem(ItemType.Book_SquidLife, UnityEngine.Random.Range(4, 7));
			inventory.AddItem(ItemType.Cane, UnityEngine.Random.Range(10, 17));
			inventory.AddItem(ItemType.Cactus, UnityEngine.Random.Range(10, 17));
			inventory.AddItem(ItemType.Coal, UnityEngine.Random.Range(10, 17));
			inventory.AddItem(ItemType.Squid, UnityEngine.Random.Range(4, 7));
			inventory.AddItem(ItemType.Blueprint_Speed, 1);
			inventory.AddItem(ItemType.Coffee, 2);
			inventory.AddItem(ItemType.Chocolate, 1);
		} else if(traderType == TraderType.Witch) {
			inventory.AddItem(ItemType.Spell_RestoreLand, UnityEngine.Random.Range(30, 60));
			inventory.AddItem(ItemType.Spell_RestoreWater, UnityEngine.Random.Range(30, 60));
			inventory.AddItem(ItemType.Spell_Conjure_Seahorse, UnityEngine.Random.Range(15, 30));
			inventory.AddItem(ItemType.Spell_Conjure_Coelacanth, UnityEngine.Random.Range(5, 10));
			inventory.AddItem(ItemType.Spell_Conjure_Sheep, UnityEngine.Random.Range(10, 21));
			inventory.AddItem(ItemType.Staff_Wood, 1);
			inventory.AddItem(ItemType.Staff_Stone, 1);
			inventory.AddItem(ItemType.Staff_metal, 1);
			inventory.AddItem(ItemType.Egg, UnityEngine.Random.Range(2, 8));
			inventory.AddItem(ItemType.Chocolate, 1);
			inventory.AddItem(ItemType.Llamapaca_Poop, UnityEngine.Random.Range(1, 3));
		} else if(traderType == TraderType.Cattleman_Josh) {
			inventory.AddItem(ItemType.Cooked_Crab, UnityEngine.Random.Range(10, 17));
			inventory.AddItem(ItemType.Goldfish, UnityEngine.Random.Range(10, 17));
			inventory.AddItem(ItemType.Cooked_EggTurkey, UnityEngine.Random.Range(10, 21));
			inventory.AddItem(ItemType.Cooked_Fowl, UnityEngine.Random.Range(10, 21));
			inventory.AddItem(ItemType.Cooked_Seahorse, UnityEngine.Random.Range(10, 21));
			inventory.AddItem(ItemType.Paper, 1);
			inventory.AddItem(ItemType.Candle, 200);
			inventory.AddItem(ItemType.Lion_Skin, 1);
			inventory.AddItem(ItemType.Pottery_Llamapaca, 1);
		} else if(traderType == TraderType.Moon_Bunny) {
			inventory.AddItem(ItemType.Thread, UnityEngine.Random.Range(10, 61));
			inventory.AddItem(ItemType.Lockpick, UnityEngine.Random.Range(5, 16));
			inventory.AddItem(ItemType.Bag, UnityEngine.Random.Range(5, 31));
			inventory.AddItem(ItemType.Wheat, UnityEngine.Random.Range(5, 31));
			inventory.AddItem(ItemType.Cooked_EggTurkey, UnityEngine.Random.Range(5, 21));
			inventory.AddItem(ItemType.Berries, UnityEngine.Random.Range(1, 11));
			inventory.AddItem(ItemType.Crab, UnityEngine.Random.Range(1, 11));
			inventory.AddItem(ItemType.Carrot, UnityEngine.Random.Range(1, 3));
			inventory.AddItem(ItemType.Hologram_Projector, UnityEngine.Random.Range(0, 3));
			// The plush chance rises with friendship. At friendship 40 the threshold is 10 + 20 =
			// 30, so Range(0, 100) falls below it 30 times in 100.
			if(UnityEngine.Random.Range(0, 100) < 10 + Game.current.traderFriendships[traderIndex] / 2) {
				inventory.AddItem(ItemType.Plush_Bunny, 2);
			}
		} else if(traderType == TraderType.Sally) {
			// Adds one Red_Book for each outfit from Outfit_Commander up to MAX_COUNT that is not
			// yet unlocked. Each book is tagged by setting outfitType on the last entry of items,
			// which is expected to be the book just added.
			for(int i = (int)OutfitType.Outfit_Commander; i < (int)OutfitType.MAX_COUNT; i++) {
				if(!Game.current.outfitsUnlocked[i]) {
					inventory.AddItem(ItemType.Red_Book, 1);
					inventory.items.Last().outfitType = (OutfitType)i;
				}
			}
		}
		// Base game mechanic trades
		if(shouldDropBlueprintIfPossible) {
			inventory.AddItem(ItemType.Blueprint_Tier4Housing, 1);
		}
		// The Cattleman already stocks 200 candles, so this extra 100 applies only to traders
		// without candles when the blueprint setting is on.
		if(Main.instance.gameData.allTradersSellHBSBlueprint && inventory.getItemCount(ItemType.Candle) == 0) {
			inventory.AddItem(ItemType.Candle, 100);
		}
		if(Main.instance.gameData.hasOutfits) {
			OutfitType outfitType = (OutfitType)traderType; // has same enum index
			// The trader's own outfit is offered as a Red_Book tagged with that outfit, only while
			// the outfit is still locked.
			if(!Game.current.outfitsUnlocked[(int)traderType]) {
				inventory.AddItem(ItemType.Red_Book, 1);
				inventory.items.Last().outfitType = outfitType;
			}
		}
	}

	public void Talk() {
		// A count of 0 means the first meeting. Farmer and Witch only show their intro dialog,
		// while Scientist, Blacksmith and Dr Squid show theirs and open the panel from its first
		// button. The Cattleman opens trading directly unless rocket parts are enabled, and any
		// other type opens the panel.
		if(Game.current.timesMetTrader[(int)traderType] == 0) {
			if(traderType == TraderType.Farmer) {
				Dialog.instance.Display(20);
				return;
			}
			if(traderType == TraderType.Scientist) {
				Dialog.instance.Display(88);
				Dialog.instance.btn1.onClick.AddListener(() => Toolbox.instance.tradePanel.OpenPanel(this));
				return;
			}
			if(traderType == TraderType.Lone_Blacksmith) {
				Dialog.instance.Display(89);
				Dialog.instance.btn1.onClick.AddListener(() => Toolbox.instance.tradePanel.OpenPanel(this));
				return;
			}
			if(traderType == TraderType.Dr_Squid) {
				Dialog.instance.Display(90);
				Dialog.instance.btn1.onClick.AddListener(() => Toolbox.instance.tradePanel.OpenPanel(this));
				return;
			}
			if(traderType == TraderType.Witch) {
				Dialog.instance.Display(41);
				return;
			}
			if(traderType == TraderType.Cattleman_Josh) {
				// Dismiss talk with rocket parts
				if(Main.instance.gameData.hasRocketParts) {
					Dialog.instance.Display(219);					
					return;
				}
				Toolbox.instance.tradePanel.OpenPanel(this);
				return;
			}

			Toolbox.instance.tradePanel.OpenPanel(this);
			return;
		}

		// Return follow up dialog
		if(traderType == TraderType.Cattleman_Josh) {
			// On later meetings the Cattleman shows a rocket-parts dialog instead of trading while
			// the third rocket part, at index 2, is still unfound.
			if(Main.instance.gameData.hasRocketParts && !Game.current.rocketPartsFound[2]) {
				Dialog.instance.Display(225);
				return;
			}
		}

		// All other traders, and the Cattleman in every other case, go straight to the trade
		// panel.
		Toolbox.instance.tradePanel.OpenPanel(this);
	}
}
