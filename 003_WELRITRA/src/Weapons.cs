using UnityEngine;

public class Weapons : MonoBehaviour
{
    public GameObject pickaxe; //weapon 1
    public GameObject hayfork; //weapon 2
    public GameObject hammer;
    public GameObject ladle;
    public GameObject slimeSword;
    public GameObject magicSword;
    public GameObject betterSword;
    public GameObject lightsaber;

    public GameObject fishingRodLv1;
    public GameObject fishingRodLv2;
    public GameObject fishingRodLv3;

    /// <summary>
    /// fishingRodLv3 is left untouched here, so it keeps whatever state it had.
    /// </summary>
    public void DeactivateWeapons()
    {
        pickaxe.SetActive(false);
        hayfork.SetActive(false);
        hammer.SetActive(false);
        ladle.SetActive(false);
        slimeSword.SetActive(false);
        magicSword.SetActive(false);
        betterSword.SetActive(false);
        lightsaber.SetActive(false);

        fishingRodLv1.SetActive(false);
        fishingRodLv2.SetActive(false);
    }

    /// <summary>
    /// Priority is Strong_Hilt (magic sword), then Slime_Sword, then the pickaxe; only one weapon
    /// shows.
    /// </summary>
    public void UpdateWeaponInCaveScene()
    {
        DeactivateWeapons(); // this will disable everything first, basically turning it to basic player outfit

        // to accomodate if there is multiple dungeons, we can have player NOT use his chosen wepaons, too many thing to handle if we have multiple dungeons
        // simpler this way, for now, if multiple dungeons, just default to using normal onl
        if (Inventory.instance.getItemCount(ItemType.Strong_Hilt) > 0)
        {
            magicSword.SetActive(true);
            return;
        }

        if (Inventory.instance.getItemCount(ItemType.Slime_Sword) > 0)
        {
            slimeSword.SetActive(true);
            return;
        }

        pickaxe.SetActive(true);
    }

    /// <summary>
    /// Call this if someone unequips his item etc
    /// </summary>
    /// <param name="activeSelf"></param>
    public void ShowFishingRod(bool activeSelf)
    {
        // Ultimate_Tackle_Box shows the level 2 rod ahead of Cute_Tackle_Box; with neither, the
        // level 1 rod still shows.
        if (activeSelf)
        {
            if (Inventory.instance.getItemCount(ItemType.Ultimate_Tackle_Box) > 0)
            {
                fishingRodLv2.SetActive(true);
                return;
            }

            if (Inventory.instance.getItemCount(ItemType.Cute_Tackle_Box) > 0)
            {
                fishingRodLv1.SetActive(true);
                return;
            }

            fishingRodLv1.SetActive(true);
            return;
        }

        // Hiding a rod hides every weapon, not just the rods.
        DeactivateWeapons();
    }
}
