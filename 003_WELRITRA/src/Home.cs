/*
 * Runs the home island scene. On Awake it publishes its child systems as static instances,
 * initializes perks, refreshes all bonuses, sets up the turtle's stats and records the gold held
 * on arrival. Start counts the visit, and each frame adds dreamsand and maps keys to the shop
 * buttons, leaving home and the escape panel.
 */
using UnityEngine;

public class Home : MonoBehaviour
{
    public static Home instance;
    public HomeUI homeUI;
    public Perks perks;
    public Inventory inventory;
    public Turtle turtle;
    public GlobalBonuses globalBonuses;
    public double goldWhenFirstEnteredHomeIsland = 0;

    public const int DistanceToUnlockHome = 300;
    public static float durationToGetOneDreamsand
    {
        get
        {
            // With a multiplier of 1, one dreamsand takes 2 seconds. A multiplier of 2 halves that
            // to 1 second, so dreamsandPerSec is 0.5 × DreamsandMult.
            return 2f / HomeBonuses.DreamsandMult;
        }
    }
    public static float dreamsandPerSec
    {
        get
        {
            return 1 / durationToGetOneDreamsand;
        }
    }
    private void Awake()
    {
        instance = this;
        Perks.instance = perks;
        Turtle.instance = turtle;
        Inventory.instance = inventory;

        perks.Initialize();
        // Runs after perks are initialized and before the turtle is set up, so the static home
        // multipliers are current when turtle.RecalculateStats runs.
        globalBonuses.RecalculateBonuses();
        turtle.Initialize();
        turtle.RecalculateStats();

        goldWhenFirstEnteredHomeIsland = Game.current.gold;
    }

    private void Start()
    {
        Game.current.timesVisitedHome++;
        Game.current.timesVisitedHomeLifetime++;
    }

    void Update()
    {
        // Frame-rate independent: at a multiplier of 1, a 0.016 s frame adds 0.016 / 2 = 0.008
        // dreamsand.
        Game.current.dreamsand += Time.deltaTime / durationToGetOneDreamsand;

        if(Input.GetKeyDown(KeyCode.Q))
        {
            homeUI.statShopBtn.button.onClick.Invoke();
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            homeUI.itemShopBtn.button.onClick.Invoke();
        }

        if (Input.GetKeyDown(SaveLoad.shortcutKeys.homeKey))
        {
            homeUI.ReturnToGameScene();
        }

        if (Input.GetKeyDown(SaveLoad.shortcutKeys.cancel))
        {
            CanvasGlobal.instance.escPanel.Toggle();
        }
    }
}
