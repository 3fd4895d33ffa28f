/*
 * Runs the battle state. Awake sets the starting atoms. Update shows kills against the total,
 * calls Win when kills reach the total during a battle, and pauses time while the upgrade panel is
 * open. SetBattle clears enemies, enables or disables every spawner under TDEnemyManager, toggles
 * the battle objects and raises atoms to at least 20. CheckIfEnoughAtoms is the spend check shared
 * with TDInfoPanel.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Cinemachine;
using TMPro;

public class TDIsland : MonoBehaviour
{
    public static TDIsland instance;
    public int startAtoms = 20;
    public bool isInBattle = false;
    public TextMeshProUGUI enemyKillsText;
    public GameObject[] objsActivatedInBattle;
    public GameObject[] objsDeactivatedInBattle;

    private void Awake()
    {
        instance = this;
        Game.current.atoms = startAtoms;
    }

    private void Update()
    {
        enemyKillsText.text = TDEnemyManager.instance.enemiesKilled.ToString() + " / " +
           TDEnemyManager.instance.totalEnemies.ToString();

        // Win calls SetBattle(false), which clears isInBattle, so this fires once per battle.
        if (TDEnemyManager.instance.enemiesKilled >= TDEnemyManager.instance.totalEnemies && isInBattle == true)
        {
            Win();
        }

        // A timeScale of 0 also halts scaled WaitForSeconds and deltaTime, so spawning, movement
        // and shooting pause while an upgrade is chosen.
        Time.timeScale = TDUpgradeManager.instance.isPanelOpen ? 0 : 1;
    }

    public void Win()
    {
        PopupBox.instance.OpenPopup("You won!", "Victory", "Okay", "", "");
        SetBattle(false);
    }

    public void Lose()
    {
        SetBattle(false);
        PopupBox.instance.OpenPopup("You lost.", "", "Okay");        
    }

    #region Battle Stuff
    public void SetBattle(bool isBattling)
    {
        TDEnemyManager.instance.DestroyAllEnemies();
        isInBattle = isBattling;
        ActivateSpawnPoints(isInBattle);
        enemyKillsText.transform.parent.gameObject.SetActive(isInBattle);

        foreach(GameObject obj in objsActivatedInBattle)
        {
            obj.SetActive(isBattling);
        }

        foreach (GameObject obj in objsDeactivatedInBattle)
        {
            obj.SetActive(!isBattling);
        }

        //minimum value for battle start
        if (Game.current.atoms < 20)
        {
            // The floor of 20 atoms applies both when a battle starts and when it ends.
            Game.current.atoms = 20;
        }
    }

    public bool CheckIfEnoughAtoms(float cost)
    {
        // Example: with 25 atoms, a cost of 20 leaves 5 and returns true; a cost of 30 leaves
        // atoms unchanged and shows a message.
        if (Game.current.atoms >= cost)
        {
            Game.current.atoms -= cost;
            return true;
        }
        else
        {
            MessageScript.instance.displayMessage("Not enough <sprite name=Nylon>", 2f, false);
            return false;
        }
    }

    public void ActivateSpawnPoints(bool isBattling)
    {
        // Both counts reset, then totalEnemies is summed again even when the spawners are being
        // disabled.
        TDEnemyManager.instance.enemiesKilled = TDEnemyManager.instance.totalEnemies = 0;

        foreach(Transform child in TDEnemyManager.instance.transform)
        {
            // Every child of TDEnemyManager needs a TDEnemySpawner, or the next line throws.
            TDEnemySpawner spawn = child.GetComponent<TDEnemySpawner>();
            spawn.enabled = isBattling;
            spawn.enemiesSpawned = 0;
            TDEnemyManager.instance.totalEnemies += spawn.enemiesToSpawn;
        }
    }
    #endregion


    [Button]
    private void Shake()
    {
        Camera.main.GetComponent<CinemachineImpulseSource>().GenerateImpulse();
    }
}
