/*
 * Each frame copies the linked ship's health and stamina into its bars; both point bars show the
 * same stamina value.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattleshipUI : MonoBehaviour
{
    public BattleShip battleship;
    public BarScript healthBar, battlePointsBar, buildPointsBar;

    void Start()
    {

    }
    public void SetActive(bool activeSelf)
    {
        gameObject.SetActive(activeSelf);
    }
    void Update()
    {
        healthBar.setValues(battleship.health, battleship.maxHp);
        battlePointsBar.setValues(battleship.stamina, battleship.maxBp);
        buildPointsBar.setValues(battleship.stamina, battleship.maxBp);
    }
}
