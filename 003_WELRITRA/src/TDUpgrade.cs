/*
 * Builds an upgrade's display name, description and effect values from its type and its current
 * level in Game.current.upgrades.
 */
using UnityEngine;

public class TDUpgrade
{
    public UpgType upgType;
    public string name;
    public string description;

    public float var1;
    public int var2;
    public int level;

    public string nameWithLevel => name + " Lv " + (level + 1);

    public TDUpgrade(UpgType upgType)
    {
        this.upgType = upgType;
        // Underscores become spaces, so Pass_Through shows as Pass Through.
        name = upgType.ToString().Replace("_", " ");
        // level counts purchases, so nameWithLevel shows level + 1, the level reached by buying.
        level = Game.current.upgrades[(int)upgType];

        switch (upgType)
        {
            case UpgType.Tank:
                var1 = 10;
                var2 = 1;
                description = "Air Turret +10 health, -1 damage";
                break;
            case UpgType.Poison:
                var1 = 5;
                var2 = 1;
                description = "Laser Turret +5% chance to poison +1 damage per second";
                break;
            case UpgType.Knockback:
                var1 = 0.1f;
                description = "Electric Turret pushes back targets slightly";
                break;
            case UpgType.Stunner:
                var1 = 20;
                description = "Electric Turret stun duration +20%";
                break;
            // Pass_Through leaves both values at 0, and only Tank and Poison set var2.
            case UpgType.Pass_Through:
                description = "Beam Turrets' projectiles pass through 1 additional target";
                break;
            case UpgType.Scavenger:
                var1 = 1;
                description = "Enemies drop +1 reward";
                break;
            case UpgType.Criticals:
                var1 = 10;
                description = "All turrets +10% chance to crit for 2x damage";
                break;
        }

        // The switch sets per-level amounts, so level 0 yields 0; Criticals at level 3 gives var1
        // 30, and Tank at level 2 gives var1 20 and var2 2.
        var1 *= level;
        var2 *= level;
    }
}
