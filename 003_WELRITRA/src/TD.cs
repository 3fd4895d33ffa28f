/*
 * Scene singleton for tower-defense mode. It holds manager references, spends atoms, starts waves
 * and counts them. On the TD island it opens the upgrade panel each time four enemies have been
 * killed.
 */
using UnityEngine;
using WELRITRA;

public class TD : MonoBehaviour
{
    public static TD instance;
    public static bool isTD = true;

    public AirEntityManager airEntityManager;
    public EnemyManager enemyManager;
    public HPBarManager hpBarManager;

    private int wave;
    private void Reset()
    {
        airEntityManager = FindObjectOfType<AirEntityManager>();
        hpBarManager = FindObjectOfType<HPBarManager>();
        enemyManager = FindObjectOfType<EnemyManager>();
    }

    public void UpdateUpgrades(){
    }

    // Start is called before the first frame update
    void Awake()
    {
        // Set in Awake so other components can use TD.instance from their Start.
        instance = this;
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Scenes.isTDIsland)
        {
            // The count resets to 0 after the panel opens, so it opens once per 4 kills. Kills
            // past 4 in the same frame are dropped.
            if (Game.current.enemiesKilled >= 4)
            {
                AirUI.instance.InitializeUpgradePanel();
                AirUI.instance.selectUpgradePanel.SetActive(true);
                Game.current.enemiesKilled = 0;
            }
        }


    }

	/// <summary>
	/// Checks and also deducts: 10 atoms with cost 4 leaves 6 and returns true. A cost equal to the
	/// balance passes.
	/// </summary>
	public bool CheckIfEnoughAtoms(float cost)
	{
		if (Game.current.atoms >= cost)
		{
            Game.current.atoms -= cost;
            return true;
		}
        else
		{
            MessageScript.instance.displayMessage("Not enough <sprite name=Nylon>", 2f, false, "");
            return false;
        }
	}

    public void ClickedNextWaveButton()
	{
        // Counts the four turret types. With none built, the player must confirm through the
        // popup's first button before a wave starts.
        if (BuildingManager.instance.GetBuildingCount(BuildingType.Air_Turret) +
            BuildingManager.instance.GetBuildingCount(BuildingType.Electric_Turret) + 
            BuildingManager.instance.GetBuildingCount(BuildingType.Laser_Turret) +
            BuildingManager.instance.GetBuildingCount(BuildingType.Heal_Turret) == 0)
        {
            PopupBox.instance.OpenPopup("You have no turrets to defend your Air Engine. Are you sure you want to summon a wave of hostile enemies?", "Warning", "Yes", "No", "", 1f, null, null);
            PopupBox.instance.button0.onClick.AddListener(SummonNextWave);
        }
        else
		{
            SummonNextWave();
        }
	}
	public void SummonNextWave()
	{
        // Sets the spawn count to 4 instead of adding to it.
        enemyManager.enemiesToSpawn = 4;
        wave += 1;
    }
}
