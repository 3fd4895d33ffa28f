/*
 * Owns a lazily created SeedPanel and finds SeedData entries in two arrays, searched either by
 * seed type or by the item produced. It also handles eating: Eat checks that at least one of the
 * item is held and shows a message key with the restored values. It then adds every restore value
 * of the ItemData to the player's Character. Finally it either transforms the player into an
 * animal or plays a sound. Close and HasItemToGift work through the panel instance or the prefab.
 */
using UnityEngine;
using NaughtyAttributes;
using Photon.Pun;

public class SeedPanelContainer : MonoBehaviour
{
    [Header("Seed Datas")]
    public SeedData[] seedDatas;
    /// <summary>
    /// Searched after seedDatas when looking up by seed type, but before it when looking up by
    /// produced item.
    /// </summary>
    public SeedData[] seedDatasUnderwater;

    public SeedPanel prefab;
    public SeedPanel seedPanel { get; private set; }
    /// <summary>
    /// Remains false until openPanel has created the panel instance.
    /// </summary>
    public bool isOpen { get { return seedPanel != null && seedPanel.isOpen; } }
    public void openPanel(PanelType panelType)
    {
        if (seedPanel == null)
        {
            // Created once as a child of this container and reused for every later open.
            seedPanel = Instantiate(prefab, transform);
        }
        seedPanel.openPanel(panelType);

    }

    public void Eat(ItemData itemToEat)
    {
        Character c = Toolbox.instance.player.character;

        // Healing items are refused when the character is not injured; this returns before any
        // stat changes.
        if (itemToEat.healthRestored > 0 && !c.isInjured)
        {
            MessageScript.instance.DisplayMessageWithKey("You are not injured. No health to recover.");
            return;
        }

        // When there is no item of this type in the inventory, nothing happens and no message is
        // shown.
        if (Inventory.instance.CheckIfEnoughItems(itemToEat.itemType, 1))
        {
            // msg is a message key, and m1 and m2 are the values passed with it, built by
            // appending numbers to empty strings.
            string msg = "";
            string m1 = "";
            string m2 = "";
            switch (itemToEat.itemType)
            {
                case ItemType.Teriyaki:
                    msg = "EatTeriyaki_Msg";
                    m1+= itemToEat.HungerRestored;
                    m2+=itemToEat.happinessRestored;
                    break;
                case ItemType.CookedVegetables:
                    msg = "EatCookedVegetables_Msg";
                    m1 += itemToEat.HungerRestored;
                    break;
                case ItemType.CookedFish:
                    msg = "EatCookedFish_Msg";
                    m1 += itemToEat.HungerRestored;
                    break;
                case ItemType.CookedMeat:
                    msg = "EatCookedMeat_Msg";
                    m1 += itemToEat.HungerRestored;
                    break;
                case ItemType.Vegetables:
                    msg = "EatRawVegetables_Msg";
                    m1 += itemToEat.HungerRestored;
                    break;
                case ItemType.Fish:
                    msg = "EatRawFish_Msg";
                    m1 += itemToEat.HungerRestored;
                    m2 += itemToEat.ThirstRestored;
                    break;
                case ItemType.Meat:
                    msg = "EatRawMeat_Msg";
                    m1 += itemToEat.HungerRestored;
                    m2+= itemToEat.ThirstRestored;
                    break;
                case ItemType.GoldenFish:
                    msg = "EatGoldenFish_Msg";
                    m1 += itemToEat.HungerRestored;
                    break;
                case ItemType.Medicine:
                    msg = "EatMedicine_Msg";
                    m1 += itemToEat.healthRestored;
                    break;
                case ItemType.Water:
                    msg = "EatWater_Msg";
                    m1 += itemToEat.ThirstRestored;
                    break;
                case ItemType.Alcohol:
                    msg = "EatAlcohol_Msg";
                    m1 += itemToEat.ThirstRestored;
                    m2+= itemToEat.happinessRestored;
                    break;
            }
            // Item types not handled by the switch show no message but still apply their stats
            // below.
            if (msg != "")
            {
                MessageScript.instance.DisplayMessageWithKey(msg,m1,m2);
            }
        
            // All five restore values are added for every item type, with no clamping in this
            // method.
            c.hunger += itemToEat.HungerRestored;
            c.thirst += itemToEat.ThirstRestored;
            c.happiness += itemToEat.happinessRestored;
            c.health += itemToEat.healthRestored;
            c.rest += itemToEat.SleepRestored;
            // Picks the drinking sound when thirst restored is above 1 and exceeds hunger
            // restored, or for Ramen_Discount; for example, thirst 30 with hunger 0 gives sound 1,
            // while hunger 20 with thirst 5 gives sound 0.
            bool thirstEffect = (itemToEat.ThirstRestored > 1 && itemToEat.ThirstRestored > itemToEat.HungerRestored) || itemToEat.itemType == ItemType.Ramen_Discount;
      
            // Animal-transforming items take the place of the eating sound.
            if (itemToEat.itemType == ItemType.Egg)
            {
                Toolbox.instance.player.transformIntoChick.Transform(AnimalType.Chick);
            }
            else if (itemToEat.itemType == ItemType.PenguinEgg)
            {
                Toolbox.instance.player.transformIntoChick.Transform(AnimalType.Penguin);
            }
            else if (itemToEat.itemType == ItemType.Rabbitmeat)
            {
                Toolbox.instance.player.transformIntoChick.Transform(AnimalType.Rabbit);
            }
            else if (itemToEat.itemType == ItemType.Mousemeat)
            {
                Toolbox.instance.player.transformIntoChick.Transform(AnimalType.Mouse);
            }
            else if (itemToEat.itemType == ItemType.FrogLeg)
            {
                Toolbox.instance.player.transformIntoChick.Transform(AnimalType.Frog);
            }
            else if (itemToEat.itemType == ItemType.Cowmeat)
            {
                Toolbox.instance.player.transformIntoChick.Transform(AnimalType.Cow);
            }
            else
            {
                AudioPlayer.PlaySound(thirstEffect ? 1 : 0);
            }

        }
    }

    public SeedData getSeedData(SeedType type)
    {
        // The first match wins, and land seeds are checked before underwater seeds.
        foreach (SeedData dat in seedDatas)
        {
            if (dat.seedType == type)
            {
                return dat;
            }
        }
        foreach (SeedData dat in seedDatasUnderwater)
        {
            if (dat.seedType == type)
            {
                return dat;
            }
        }
        // Logs an error and returns null, so callers receive null for an unknown type.
        Debug.LogError(type.ToString() + " seedData not found");
        return null;
    }

    public SeedData getSeedData(ItemType itemType)
    {
        // The search order is reversed here, so an item produced by both arrays resolves to the
        // underwater entry.
        foreach (SeedData dat in seedDatasUnderwater)
        {
            if (dat.resourceProduced == itemType)
            {
                return dat;
            }
        }

        foreach (SeedData dat in seedDatas)
        {
            if (dat.resourceProduced == itemType)
            {
                return dat;
            }
        }

        Debug.LogError("seedData producing " + itemType + " not found");
        return null;
    }

    public void Close()
    {
        {
            // Does nothing if the panel has never been created or is already closed.
            if (isOpen) { seedPanel.close(); };
        }
    }
    public void Close(PanelType panelType)
    {
        {
            // Closes only when the open panel is showing the given panel type; a panel of another
            // type stays open.
            if (isOpen && seedPanel.panelType == panelType) { seedPanel.close(); };
        }
    }

    public bool HasItemToGift()
    {
        // Reads giftDatas from the prefab rather than the instance, so this works before the panel
        // has ever been opened.
        for (int i = 0; i < prefab.giftDatas.Length; i++)
        {
            if (Inventory.instance.getItemCount(prefab.giftDatas[i].itemType) > 0)
            {
                return true;
            }
        }
        // Reached only when the inventory holds none of the giftable items.
        print("NoItemToGift");
        return false;
    }

}
