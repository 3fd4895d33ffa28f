/*
 * Summoning-level upgrade panel. The static properties price the next level from
 * Game.current.summoningLevel: a shard cost that grows geometrically, a dark-matter cost at a few
 * levels only, and a points figure per level. ClickedEnhance checks shards and dark matter through
 * the inventory, spends shards, raises the level and refreshes. UpdateUI rebuilds the rate rows
 * from the equip manager's drop rates for the current and next level and finishes with
 * UpdateEnhanceBtnCost, which also runs whenever equipment is dismantled.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SentinelPanel : UIPanel {

    public Transform textGroup;

    public TMP_Text costText;
    public Button enhanceBtn;

    public Transform rateRowParent;
    public RateRow rateRowPrefab;

    public RateRow usedSummoningPointsRow;
    public RateRow levelRow;

    public RateRow[] rateRows;


    /// <summary>
    /// Fast mode starts cheaper: 40 instead of 100.
    /// </summary>
    static public int shardBaseCost
    {
        get
        {
            if (Game.isFast)
                return 40;
            else
                return 100;
        }
    }

    static public double shardCost
    {
        get
        {
            // Base times growth to the power of the level, times the ascension multiplier,
            // rounded. In normal mode at level 2 with a multiplier of 1 this gives 100 × 1.8² =
            // 324; in fast mode it gives 40 × 1.5² = 90.
            if(Game.isFast)
                return System.Math.Round(shardBaseCost * System.Math.Pow(1.5f, Game.current.summoningLevel) * Ascension.SummoningUpgradeCostMultiplier);
            else
                return System.Math.Round(shardBaseCost * System.Math.Pow(1.8f, Game.current.summoningLevel) * Ascension.SummoningUpgradeCostMultiplier);
        }
    }
    static public int darkMatterCost
    {
        get
        {
            int cost = 0;
            // Keyed on the level being bought, so only the purchases of levels 7, 13, 21 and 32
            // need dark matter. Every other level returns 0, and the button text then omits the
            // line.
            switch ((Game.current.summoningLevel + 1))
            {
                case 7:
                    cost = 100;
                    break;
                case 13:
                    cost = 100000;
                    break;
                case 21:
                    cost = 10000000;
                    break;
                case 32:
                    cost = 100000000;
                    break;
            }
            return Mathf.RoundToInt(cost * Ascension.SummoningUpgradeCostMultiplier);
        }
    }
    static public int GetSummoningPointsCostAtLevel(int level)
    {        
        // Worked through for level 21: 100 + 105 = 205, plus 20 and 45 gives 270, doubled gives
        // 540.
        int top = 100 + level * 5;
        if (level >= 7)
            top += 20;
        if (level >= 13)
            top += 45;
        if (level >= 21)
            top *= 2;
        if (level >= 32)
            top *= 2;
        return top;
    }

    /// <summary>
    /// Level 58 is the cap; the enhance button is disabled from there on.
    /// </summary>
    static public bool isMaxed { get { return Game.current.summoningLevel >= 58; } }

    void Start()
    {
        enhanceBtn.onClick.AddListener(ClickedEnhance);
        Toolbox.instance.equipManager.onDismantleEquip += UpdateEnhanceBtnCost;
    }

    /// <summary>
    /// Refreshes every time the panel is shown, so costs track any changes made while it was
    /// hidden.
    /// </summary>
    private void OnEnable()
    {
        UpdateUI();
    }

    void ClickedEnhance()
    {
        if(Game.current.shards >= shardCost && Inventory.instance.CheckIfEnoughItems(ItemType.Dark_Matter, darkMatterCost, true, true))
        {
            Game.current.shards -= shardCost;
            // The level rises before UpdateUI, so costs and rates are recomputed for the new
            // level.
            Game.current.summoningLevel++;
            UpdateUI();
            GrantAchievements.UpdateAchievementsProgressAndGrantIfFulfilled();
        }
    }
    public void PublicUpdateUI() { UpdateUI(); }
    void UpdateUI()
    {
        int previousSummoningLevel = Game.current.summoningLevel;
        int nextSummoningLevel = Game.current.summoningLevel + 1;

        // other
        usedSummoningPointsRow.currentRateText.text = GetSummoningPointsCostAtLevel(previousSummoningLevel).ToString();
        usedSummoningPointsRow.nextRateText.text = GetSummoningPointsCostAtLevel(nextSummoningLevel).ToString();
        // Levels display one above the stored value, so a stored 0 shows as 1.
        levelRow.currentRateText.text = (previousSummoningLevel + 1).ToString();
        levelRow.nextRateText.text = (nextSummoningLevel + 1).ToString();

        // rates
        float[] rates = Toolbox.instance.equipManager.GetDropRatesAtSummoningLevel(previousSummoningLevel);
        float[] nextRates = Toolbox.instance.equipManager.GetDropRatesAtSummoningLevel(nextSummoningLevel);
        // Old rows are destroyed and rebuilt on each refresh. Destroy takes effect at the end of
        // the frame, so old and new rows briefly share the parent.
        foreach(Transform t in rateRowParent)
        {
            Destroy(t.gameObject);
        }
        for(int i = 0; i< rates.Length;i++)
        {
            RateRow rateRow = Instantiate(rateRowPrefab, rateRowParent);
            // Alternating 0.3 and 0.6 alpha backgrounds give striped rows.
            rateRow.image.color = i % 2 == 0 ? new Color(0, 0, 0, 0.3f) : new Color(0, 0, 0, 0.6f);
            // The row index is cast to Rarity, so the rates array must follow the Rarity enum's
            // order.
            rateRow.SetValues((Rarity)i, rates[i], nextRates[i]);
            if(isMaxed)
                rateRow.nextRateText.text = "-";
        }
            
        // cost

        if (isMaxed)
        {
            costText.text = LoadGeneralStrings.GetKey("Maxed");
            levelRow.nextRateText.text = "-";
            usedSummoningPointsRow.nextRateText.text = "-";
        }
        enhanceBtn.interactable = !isMaxed;
        UpdateEnhanceBtnCost();
    }

    public void UpdateEnhanceBtnCost()
    {
        costText.text =  Item.GetSprite(ItemType.Shard) + " " + Game.ConvertToString(shardCost);
        if (darkMatterCost > 0)
            costText.text += "\n" + Item.GetSprite(ItemType.Dark_Matter) + " " + Game.ConvertToString(darkMatterCost);
        // Uses the raw dark-matter count rather than the inventory check used by ClickedEnhance.
        bool hasEnoughShards = Game.current.shards >= shardCost && Inventory.instance.getItemCount(ItemType.Dark_Matter) >= darkMatterCost;
        costText.color = hasEnoughShards ? Color.green : Color.red;
        enhanceBtn.image.sprite = hasEnoughShards ? SpriteCache.instance.button_green : SpriteCache.instance.button_grey;
    }
}
