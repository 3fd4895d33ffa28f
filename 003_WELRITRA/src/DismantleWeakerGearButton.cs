/*
 * Bulk-dismantles owned gear that is weaker than what is equipped, skipping locked items and types
 * excluded from auto-dismantle. The label shows how many items qualify and their total shard
 * value. It refreshes when equips are added or removed or filters change.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DismantleWeakerGearButton : MonoBehaviour
{
    public Button button;
    public TMP_Text weakerGearCountText;
    public TMP_Text shardText;
    int shardReward;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(ClickedBtn);

        UpdateTexts();

        EquipManager.instance.onAddOrRemoveEquip += UpdateTexts;
        EquipManager.instance.onFiltersChanged += UpdateTexts;
    }

    void UpdateTexts()
    {
        int weakerGearCount = GetWeakerEquipsForDismantle().Count;

        weakerGearCountText.text = "(" + weakerGearCount + ")";
        shardText.text = "+" + Game.ConvertToString(shardReward, true);

        button.image.sprite = weakerGearCount > 0 ? SpriteCache.instance.button_green : SpriteCache.instance.button_grey;
    }

    /// <summary>
    /// Also recomputes shardReward as a side effect, so UpdateTexts must call it before printing
    /// the shard text. Example: two qualifying items worth 5 and 12 shards give +17.
    /// </summary>
    public List<Equip> GetWeakerEquipsForDismantle()
    {
        var returnList = new List<Equip>();
        shardReward = 0;

        foreach (var equip in Game.current.equips)
        {
            if (Game.current.autoDismantleExclusions.Contains(equip.type))
                continue;

            if (!EquipManager.IsWeakerThanCurrent(equip))
                continue;

            if (equip.isLocked)
                continue;

            returnList.Add(equip);
            shardReward += equip.shardValue;
        }

        return returnList;
    }

    void ClickedBtn()
    {
        // The bulk flag is raised around the loop, and the change event fires once after it. The
        // loop walks a fresh list rather than Game.current.equips itself.
        EquipManager.instance.isBulkDismantling = true;

        foreach (var equip in GetWeakerEquipsForDismantle())
        {
            EquipManager.instance.DismantleEquip(equip);
        }

        EquipManager.instance.isBulkDismantling = false;
        EquipManager.instance.onAddOrRemoveEquip?.Invoke();
    }
}
