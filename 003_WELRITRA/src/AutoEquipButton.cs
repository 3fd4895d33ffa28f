/*
 * Equips, for each equipment type except None, the strongest owned item of that type when it beats
 * the item already in that slot. Candidates come from a working copy of the owned list. Stats, the
 * equip UI and the equip-change event are refreshed once, after all slots, and only if something
 * changed. UpdateActiveSelf shows the button only when the auto-equip perk has a base level above
 * zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AutoEquipButton : MonoBehaviour
{
    public void UpdateActiveSelf()
    {
        gameObject.SetActive(Perks.instance.GetPerk(SkillId.ASC_AutoEquip).baseLevel > 0);
    }

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(ClickedBtn);
    }

    void ClickedBtn()
    {
        AutoEquipBest();
    }

    public void AutoEquipBest()
    {
        if (Game.current == null)
            return;

        EquipManager equipManager = Toolbox.instance.equipManager;

        // The working copy keeps the owned list unedited while slots are processed. A newly
        // equipped item leaves the pool, and the item it replaces goes back in.
        List<Equip> tempEquipPool = new List<Equip>(Game.current.equips);

        var allTypes = new List<EquipType>();
        foreach (EquipType type in System.Enum.GetValues(typeof(EquipType)))
        {
            if (type != EquipType.None)
                allTypes.Add(type);
        }

        bool anyChangesWereMade = false;

        for (int slotIndex = 0; slotIndex < allTypes.Count; slotIndex++)
        {
            EquipType type = allTypes[slotIndex];

            Equip currentlyEquippedEquip = Game.current.equippedEquips.Find(e => e.type == type);

            Equip bestEquipForThisSlotIndex = null;

            for (int candidateIndex = 0; candidateIndex < tempEquipPool.Count; candidateIndex++)
            {
                Equip candidate = tempEquipPool[candidateIndex];
                if (candidate == null)
                    continue;

                if (candidate.type != type)
                    continue;

                // Strict greater-than keeps the first-found item among equal-strength candidates,
                // and the later check keeps the current item on a tie.
                if (bestEquipForThisSlotIndex == null ||
                    EquipManager.CompareSameTypeStrength(candidate, bestEquipForThisSlotIndex) > 0)
                {
                    bestEquipForThisSlotIndex = candidate;
                }
            }

            if (bestEquipForThisSlotIndex != null &&
                EquipManager.CompareSameTypeStrength(bestEquipForThisSlotIndex, currentlyEquippedEquip) > 0
            )
            {
                
                equipManager.Equip(bestEquipForThisSlotIndex);

                tempEquipPool.Remove(bestEquipForThisSlotIndex);

                if (currentlyEquippedEquip != null)
                    tempEquipPool.Add(currentlyEquippedEquip);

                anyChangesWereMade = true;

            }

        }

        if (anyChangesWereMade)
        {

            if (Turtle.instance != null)
                Turtle.instance.RecalculateStats();

            if (equipManager.equipUI != null)
                equipManager.equipUI.UpdateUI();
            equipManager.onEquipOrUnequipItem?.Invoke();
        }
    }
}
