/*
 * A pooled pickup that pops out of the current enemy in an arc and is collected when the pointer
 * passes over it, or automatically once it has been alive long enough. CreateLoot takes an object
 * from the pool under the "Coin" key and calls Initialize, which stores the loot type and its
 * payload and picks a sprite scaled to a fixed size. OnEnable resets the timer and chooses the
 * arc's start and end points, and Update moves the object along that arc each frame. PickUp
 * returns the object to the pool, credits the reward for its type, and may show floating text and
 * a flying icon.
 */
using NaughtyAttributes;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LootDrop : MonoBehaviour, IPointerEnterHandler
{
    [ReadOnly]
    public double amount;
    [NonSerialized]
    [ReadOnly]
    public Equip equip;
    [ReadOnly]
    public LootType lootType;
    [ReadOnly]
    public float essenceAmount;
    public Potion potion;
    private Vector3 startPos;
    private Vector3 endPos;
    /// <summary>
    /// Peak height added above the start height, reached halfway through the flight.
    /// </summary>
    public float arcHeight = 1.5f;
    /// <summary>
    /// Radius of the circle the random landing direction is scaled to.
    /// </summary>
    public float dropDistance = 1.5f;
    /// <summary>
    /// Flight time in seconds; after it the loot rests at endPos until aliveDuration runs out.
    /// </summary>
    public float duration = 0.5f;
    /// <summary>
    /// Seconds since the object was enabled; drives both the arc and the auto pickup.
    /// </summary>
    private float timer;
    public SpriteRenderer spriteRenderer;
    public float aliveDuration = 2f;
    /// <summary>
    /// Set false by Initialize and true at the end of PickUp.
    /// </summary>
    public bool isPickedUp
    {
        get;
        private set;
    }
    public static LootDrop CreateLoot(LootType lootType, Vector3 worldPosition, Equip equip = null, Potion potion = null, float sizeMult = 1f)
    {
        LootDrop lootDrop = ObjectPool.createObject("Coin", null, worldPosition).GetComponent<LootDrop>();
        lootDrop.Initialize(lootType, equip, potion, sizeMult);
        return lootDrop;
    }
    private void Awake()
    {
        this.spriteRenderer = base.GetComponent<SpriteRenderer>();
    }
    /// <summary>
    /// The Dark_Matter, Exp and Purplesand branches overwrite sizeMult with 0.8, so the caller's
    /// value is ignored for those types. Equip and Potion expect a matching payload: the Potion
    /// branch reads potion.type directly.
    /// </summary>
    public void Initialize(LootType lootType, Equip equip = null, Potion potion = null, float sizeMult = 1f)
    {
        this.lootType = lootType;
        this.isPickedUp = false;
        if (lootType == LootType.Gold)
        {
            this.spriteRenderer.sprite = SpriteCache.instance.coin;
        }
        else if (lootType == LootType.Equip)
        {
            this.equip = equip;
            this.spriteRenderer.sprite = EquipManager.instance.GetIcon(equip);
        }
        else if (lootType == LootType.Potion)
        {
            this.potion = potion;
            this.spriteRenderer.sprite = PotionManager.GetIcon(potion.type, potion.tier);
        }
        else if (lootType == LootType.Essence)
        {
            this.spriteRenderer.sprite = Inventory.instance.getItemData(ItemType.Essence).icon;
        }
        else if (lootType == LootType.Dark_Matter)
        {
            this.spriteRenderer.sprite = Inventory.instance.getItemData(ItemType.Dark_Matter).icon;
            sizeMult = 0.8f;
        }
        else
        {
            if (lootType == LootType.Exp)
            {
                this.spriteRenderer.sprite = SpriteCache.instance.expOrb;
                sizeMult = 0.8f;
            }
            if (lootType == LootType.Purplesand)
            {
                this.spriteRenderer.sprite = Inventory.instance.getItemData(ItemType.Purplesand).icon;
                sizeMult = 0.8f;
            }
        }
        // With sizeMult 1 the longer side becomes 0.32 units; with 0.8 it becomes 0.256.
        this.NormalizeSpriteSize(this.spriteRenderer, 0.32f * sizeMult);
    }
    /// <summary>
    /// Scales the transform evenly so that the longer side of the sprite's bounds equals
    /// referencePixels. For example, bounds of 0.64 by 0.32 with a reference of 0.32 give a scale
    /// of 0.5, leaving 0.32 by 0.16.
    /// </summary>
    private void NormalizeSpriteSize(SpriteRenderer sr, float referencePixels)
    {
        if (sr == null || sr.sprite == null)
        {
            return;
        }
        Sprite sprite = sr.sprite;
        float x = sprite.bounds.size.x;
        float y = sprite.bounds.size.y;
        float num = referencePixels / Mathf.Max(x, y);
        sr.transform.localScale = Vector3.one * num;
    }
    /// <summary>
    /// Dark matter credited per pickup; defaults to 1.
    /// </summary>
    [ReadOnly]
    public long darkMatterReward = 1L;
    /// <summary>
    /// Purplesand credited per pickup; defaults to 1.
    /// </summary>
    public int PurplesandAmount = 1;
    private void OnEnable()
    {
        this.timer = 0f;
        // The arc starts 0.2 units above the enemy's position, whatever position was passed to
        // CreateLoot.
        this.startPos = Singleton<Enemy>.instance.transform.position + new Vector3(0f, 0.2f, 0f);
        // Normalizing the random point gives a unit direction, so the offset always has length
        // dropDistance.
        Vector2 vector = UnityEngine.Random.insideUnitCircle.normalized * this.dropDistance;
        // The circle's y goes into z and is lowered by 0.2, so the landing spot stays at the start
        // height.
        this.endPos = this.startPos + new Vector3(vector.x, 0f, vector.y - 0.2f);
        // The x coordinate is then fixed at 0.15, so only the z part of the random offset remains.
        this.endPos.x = 0.15f;
    }
    private void Update()
    {
        this.timer += Time.deltaTime;
        // For example, with duration 0.5 and timer 0.25, t is 0.5 and the sine term gives the full
        // arcHeight of 1.5. At t = 1 the height is back to zero and x and z equal endPos.
        float t = Mathf.Clamp01(this.timer / this.duration);
        Vector3 a = Vector3.Lerp(this.startPos, this.endPos, t);
        float num = Mathf.Sin(t * 3.1415927f) * this.arcHeight;
        // Height is measured from startPos.y rather than interpolated, since the start and end
        // heights are equal.
        base.transform.position = new Vector3(a.x, this.startPos.y + num, a.z);
        // After aliveDuration (2 seconds by default) the loot collects itself without the
        // manual-loot bonus.
        if (this.timer >= this.aliveDuration)
        {
            PickUp(false);
        }
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Pointer contact counts as a manual pickup; the sound plays after the reward is credited,
        // with one sound for gold and another for every other type.
        PickUp(true);
        if (this.lootType == LootType.Gold)
        {
            AudioPlayer.PlaySound(11);
            return;
        }
        AudioPlayer.PlaySound(12);
    }
    /// <summary>
    /// The object goes back to the pool first; its transform position is still read afterwards for
    /// text and icons.
    /// </summary>
    public void PickUp(bool isManuallyPickedUp = false)
    {
        ObjectPool.instance.PoolObject(base.gameObject);
        if (this.lootType == LootType.Gold)
        {
            if (isManuallyPickedUp)
            {
                // The amount is scaled by the perk power and rounded to a whole number, e.g. 10
                // with power 1.5 gives 15.
                this.amount = Math.Round(this.amount * Perks.instance.GetPerkPower2(SkillId.Manual_Loot));
            }
            Game.current.gold += this.amount;
            if (SaveLoad.settings.FloatingNumbers)
            {
                // The world position is turned into a screen point and then into a point local to
                // the pooled canvas; the null camera argument is what this conversion takes for an
                // overlay canvas.
                Vector3 vector = Camera.main.WorldToScreenPoint(base.transform.position);
                RectTransform canvasRectTransform = ObjectPool.instance.canvasRectTransform;
                Vector2 vector2;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRectTransform, vector, null, out vector2);
                int index = 11;
                Singleton<DamageNumberManager>.instance.numberPrefabs[index].SpawnGUI(canvasRectTransform, vector2, string.Format("<size=80%>+{0} {1}</size>", Game.ConvertToString(this.amount, true, false, -1), Item.GetSprite(ItemType.Gold)));
            }
            // A UI icon with the same sprite is launched from the drop's position toward the coin
            // display.
            FlyingLootUI component = ObjectPool.createObject("FlyingLootUI", UIManager.instance.flyingLootUIGroup.transform, Vector3.zero).GetComponent<FlyingLootUI>();
            component.image.sprite = this.spriteRenderer.sprite;
            component.LaunchFrom(base.transform.position, UIManager.instance.coinUI);
        }
        else if (this.lootType == LootType.Exp)
        {
            if (isManuallyPickedUp)
            {
                this.amount = Math.Round(this.amount * Perks.instance.GetPerkPower2(SkillId.Manual_Loot));
            }
            UIManager.instance.expBar.GainExp(this.amount);
            if (SaveLoad.settings.FloatingNumbers)
            {
                ObjectPool.createText(string.Format("<size=100%><color=#b9e033>+{0} {1}</color></size>", Game.ConvertToString(this.amount, true, false, -1), Item.GetSprite(ItemType.Experience)), base.transform.position);
            }
        }
        else if (this.lootType == LootType.Equip)
        {
            // At 49999 or more stored equips, the new equip is dismantled instead of stored, and
            // its shard value is shown.
            if (Game.current.equips.Count >= 49999)
            {
                if (SaveLoad.settings.FloatingNumbers)
                {
                    ObjectPool.createText("<size=100%>+" + this.equip.shardValue.ToString() + Item.GetSprite(ItemType.Shard) + "</size>", base.transform.position);
                }
                Toolbox.instance.equipManager.DismantleEquip(this.equip);
            }
            else
            {
                Toolbox.instance.equipManager.AddEquip(this.equip);
                if (SaveLoad.settings.FloatingNumbers)
                {
                    ObjectPool.createText("<size=100%>+" + this.equip.GetTypeString() + "</size>", base.transform.position);
                }
            }
            // Both counters go up whether the equip was kept or dismantled.
            Game.current.equipmentsFound++;
            Game.current.equipmentsFoundLifetime++;
        }
        else if (this.lootType == LootType.Potion)
        {
            Toolbox.instance.potionInventory.AddItem(this.potion.type, this.potion.tier, 1);
            if (SaveLoad.settings.FloatingNumbers)
            {
                ObjectPool.createText("<size=100%>+" + new Buff(this.potion.type, this.potion.tier).displayName + "</size>", base.transform.position);
            }
        }
        else if (this.lootType == LootType.Essence)
        {
            // Essence is only added while below the summon UI's cap, but the lifetime counter and
            // floating text still run at the cap.
            if (Game.current.essence < UIManager.instance.summonSentinelUi.maxEssence)
            {
                Game.current.GainEssence(this.essenceAmount);
            }
            Game.current.essenceDropsLootedLifetime++;
            if (SaveLoad.settings.FloatingNumbers)
            {
                ObjectPool.createText("<size=100%><color=#00ffff>+ " + this.essenceAmount.ToString() + " " + Inventory.instance.getItemData(ItemType.Essence).displayName + "</color></size>", base.transform.position);
            }
            FlyingLootUI component2 = ObjectPool.createObject("FlyingLootUI", UIManager.instance.flyingLootUIGroup.transform, Vector3.zero).GetComponent<FlyingLootUI>();
            component2.image.sprite = this.spriteRenderer.sprite;
            component2.LaunchFrom(base.transform.position, UIManager.instance.summonSentinelUi.summonButton.image.rectTransform);
        }
        else if (this.lootType == LootType.Dark_Matter)
        {
            // The reward goes both into the inventory and into this run's dark matter total.
            Inventory.instance.AddItem(ItemType.Dark_Matter, this.darkMatterReward, true);
            Game.current.darkMatterThisRun += this.darkMatterReward;
            if (SaveLoad.settings.FloatingNumbers)
            {
                ObjectPool.createText("<size=100%><color=#ff55ff>+" + this.darkMatterReward.ToString() + " " + Item.GetSprite(ItemType.Dark_Matter) + "</color></size>", base.transform.position);
            }
            FlyingLootUI component3 = ObjectPool.createObject("FlyingLootUI", UIManager.instance.flyingLootUIGroup.transform, Vector3.zero).GetComponent<FlyingLootUI>();
            component3.image.sprite = this.spriteRenderer.sprite;
            component3.LaunchFrom(base.transform.position, UIManager.instance.darkMatterUI);
        }
        else if (this.lootType == LootType.Purplesand)
        {
            // Purplesand is added to the inventory and to the game's own purplesand total; its
            // flying icon targets the dark matter display.
            Inventory.instance.AddItem(ItemType.Purplesand, this.PurplesandAmount, true);
            Game.current.purplesand += this.PurplesandAmount;
            if (SaveLoad.settings.FloatingNumbers)
            {
                ObjectPool.createText("<size=100%><color=#ff55ff>+" + this.PurplesandAmount.ToString() + " " + Item.GetSprite(ItemType.Purplesand) + "</color></size>", base.transform.position);
            }
            FlyingLootUI component4 = ObjectPool.createObject("FlyingLootUI", UIManager.instance.flyingLootUIGroup.transform, Vector3.zero).GetComponent<FlyingLootUI>();
            component4.image.sprite = this.spriteRenderer.sprite;
            component4.LaunchFrom(base.transform.position, UIManager.instance.darkMatterUI);
        }
        // Set only after the reward has been credited.
        this.isPickedUp = true;
    }
}
