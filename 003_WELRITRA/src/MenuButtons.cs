/*
 * Keeps the menu buttons in an array indexed by the MenuButton constants, and once per second
 * shows or hides each one from progress and game data flags. AssignMenuBtns rebuilds that array
 * from the child MenuButtons by their name indices. It runs on editor Reset and whenever the array
 * size does not match the children. CheckIfActive lets other text mark a hidden menu with a lock
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;

public class MenuButtons : MonoBehaviour
{
    public MenuButton[] menuBtns;

    void Reset()
    {
        AssignMenuBtns();
    }

    /// <summary>
    /// Restarts the polling loop on each enable, because disabling the object stops it.
    /// </summary>
    private void OnEnable()
    {
        StartCoroutine(SlowUpdateCR());
    }

    IEnumerator SlowUpdateCR()
    {
        //Ensure array matches child count.
        if (transform.childCount-1 != menuBtns.Length)
        {
            // The check above expects exactly one more child than there are buttons. On a mismatch
            // the array is rebuilt before the warning is logged.
            AssignMenuBtns();
            Debug.LogWarning("Array size does not match child count. Please reset MenuButtons array!");
        }

        //Wait for end of frame for initialization of other stuff and changes.
        yield return new WaitForEndOfFrame();
        // Polling starts one frame late so other components can initialise first.
        while (true)
        {
            SlowUpdate();

            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Checks activeSelf, which is the button's own flag regardless of its parents.
    /// </summary>
    public string CheckIfActive(int btnIndex)
    {
        if (!menuBtns[btnIndex].gameObject.activeSelf)
        {
            return "<sprite name=Lock>";
        }

        return "";
    }

    /// <summary>
    /// The hardcoded indices 0 to 9 follow the constants EQUIPMENT through HOME in MenuButton.
    /// </summary>
    void SlowUpdate()
    {
        //Equipment and Essence
        menuBtns[0].gameObject.SetActive(Game.current.equipmentsFound > 0 && Main.instance.gameData.hasEquipmentAndEssence);
        
        //Skills
        menuBtns[1].gameObject.SetActive(Game.current.skillPointsLifetime > 0 || Ascension.StartingSkillPoints > 0 || Game.current.ascensions > 0);
        
        //Passives
        menuBtns[2].gameObject.SetActive(Game.current.skillPointsLifetime > 0 || Ascension.StartingSkillPoints > 0 || Game.current.ascensions > 0);
        
        //Companions
        menuBtns[3].gameObject.SetActive(Game.current.companionSaveDatas.Count > 0 || Toolbox.instance.companionManager.GetTargetCompanionsOwned() > 0);
        
        //Boss Dungeons
        menuBtns[4].gameObject.SetActive(Game.current.hasUnlockedBossDungeons);

        //Fishing
        menuBtns[5].gameObject.SetActive(Game.current.furthestDistance >= 151);

        //Milestones
        menuBtns[6].gameObject.SetActive(Game.current.hasUnlockedMilestones);

        //Potions
        menuBtns[7].gameObject.SetActive(Game.current.hasUnlockedPotions);

        //Ascension
        bool isDemo = Game.current.furthestDistance > 200 && Main.instance.gameData.isDemo;
        // isDemo is true only for a demo past 200 m, so the ascension button also shows as a demo
        // teaser.
        menuBtns[8].gameObject.SetActive(Game.current.hasUnlockedAscensionUI || isDemo);

        // Home (unlocked at 200m, show in demo teaser too)
        menuBtns[9].gameObject.SetActive((Game.current.furthestDistance >= 200 || isDemo) && Main.instance.gameData.hasHome);
    }

    private void AssignMenuBtns()
    {
        // Find all MenuButtons in children and assign by index from their names via Toolbox.GetIndex.
        MenuButton[] found = GetComponentsInChildren<MenuButton>(includeInactive: true);
        // The array is sized by the number of buttons found. Any index no button maps to stays
        // null.
        menuBtns = new MenuButton[found.Length];
        foreach (MenuButton mb in found)
        {
            int idx = Toolbox.GetIndex(mb.name);
            // A button whose name gives an index outside the array is skipped with a warning.
            if (idx >= 0 && idx < menuBtns.Length)
            {
                menuBtns[idx] = mb;
            }
            else
            {
                Debug.LogWarning($"MenuButton '{mb.name}' has invalid index {idx}.");
            }
        }
    }
}
