/*
 * Describes one ship part of a given type and level. Its combat stats, battle point cost, price
 * and description are derived from the level. The constructor turns the enum name into a display
 * name, looks up shared data by type index, and then calls RecalculateStats. RecalculateStats must
 * be run again whenever the level changes, because the stat fields do not update themselves.
 */
using UnityEngine;
using System;

[Serializable]
public class ShipPart {

    public ShipPartType type;
    public ShipPartData data;

    public int level, dmg, hpRegen, staRegen, bpCost, hp, hpRestored, bp;
    public float stunDuration, duration;

    public string description, name;
    public int cost;

    public string nameWithLevel{
        get{
            // For example, "Support Crew" at level 3 gives "Support Crew Lv 3".
            return name+" Lv "+level;
        }
    }

    public int upgradeCost{
        get{
            return level*10;
        }
    }

    public ShipPart(ShipPartType shipPartType, int level){
        // Underscores become spaces, so Support_Crew gives "Support Crew".
        name = shipPartType.ToString().Replace("_", " ");
        type = shipPartType;
        this.level = level;
        // The enum's integer value indexes the manager's data array, so the array order must match
        // the enum order.
        data = BattleshipManager.instance.datas[(int)shipPartType];
        RecalculateStats();
    }

    public void RecalculateStats(){
        // Level 3 gives bpCost 40 and cost 30. A negative level gives a negative cost, which is
        // replaced by 10, while level 0 keeps cost 0.
        bpCost = 25+level*5;
        cost = level*10;
        if(cost <0){
            cost = 10;
        }

        if(type == ShipPartType.Cannon){
            dmg = level*2;
            description = string.Format("The cannon can shoot projectiles dealing {0} damage, costing battle points each time.", dmg);
        }else if (type == ShipPartType.Hull) {
            hp = level * 50;
            description = string.Format("This hull adds {0} maximum health.", hp);
        }else if(type == ShipPartType.Support_Crew){ 
            staRegen = level*5;
            bp = level*10;
            description = string.Format("Support crew help you reload faster, helping you regenerate more battle points every second. Also increases max battle points\n+{0} battle points/s\n+{1} max battle points",staRegen, bp);
        }else if(type == ShipPartType.Bomb){
            staRegen = level;
            dmg = level*4;
            // Bombs double the base battle point cost. At level 3 that gives bpCost 80, dmg 12 and
            // a 1.1 s stun.
            bpCost *= 2;
            duration = 5;
            stunDuration = 0.8f+level*0.1f;
            description = string.Format("Bombs reload slower than cannons, but have a chance to stop the enemy from regenerating battle points for a short duration.\nDamage: {0}\nStun Duration: {1}s",dmg, stunDuration);
        }else if(type == ShipPartType.Repair_Kit){
            staRegen = level;
            hpRestored = 10+level*5;
            description = string.Format("A reusable repair kit that lets you use battle points to instantly restore health.\nHP Restored: {0}", hpRestored);
        }else if(type == ShipPartType.Locked){
            description = string.Format("A better boat is required to unlock this slot.");
        }
    }
    }
