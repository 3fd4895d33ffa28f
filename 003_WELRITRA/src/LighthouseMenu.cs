/// <summary>
/// The lighthouse cannon's upgrades, in the order of its upgrade levels array.
/// </summary>
public enum LighthouseMenu {
	BulletDamage,
	Range,
	FireRate,
	CriticalChance,
	AmmoConsumption,
	LaserCharging
}
