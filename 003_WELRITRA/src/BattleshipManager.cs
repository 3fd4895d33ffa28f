/*
 * Switches the ship scene between an upgrade mode and a battle mode. In upgrade mode the part
 * panel and the ship camera are active. In battle mode the health bars, the battle UI, the orbit
 * camera, the enemy AI and player input are active. Awake publishes a static instance and hides
 * the canvas. The coroutine Start enters upgrade mode, waits one frame, then shows the canvas and
 * places the orbit camera. The pirate tutorial opens on the first battle of a save.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;
using NaughtyAttributes;

public class BattleshipManager : MonoBehaviour
{
    public static BattleshipManager instance;
    public ShipPartData[] datas;
    public BattleShip playerBattleship, enemyBattleship;
    [Header("UI")]
    public Canvas battleshipCanvas;
    public BattleshipUI playerShipUI;
    public BattleshipUI enemyShipUI;
    public BattleshipPanel battleshipPanel;
    public GameObject battleUI;
    public GameObject tutorial;

    public CinemachineVirtualCamera vcam0, vcamShip;
    private MouseOrbitImproved moi;
    public StartBattleButton startBattleButton;

    /// <summary>
    /// True while the upgrade panel or the tutorial is showing.
    /// </summary>
    public bool hasUiOpen => battleshipPanel.isOpen || tutorial.activeSelf;

    void Awake()
    {
        instance = this;
        battleshipCanvas.gameObject.SetActive(false);
    }

    private IEnumerator Start()
    {
        // Start begins out of battle, with the panel open and the ship camera live.
        EndBattle();
        yield return new WaitForEndOfFrame();

        battleshipCanvas.gameObject.SetActive(true); //allows UI to loop properly

        moi = vcam0.GetComponent<MouseOrbitImproved>();
        moi.SetXY(0, 85);
        moi.SetZoomDistanceInstantly(6f);
    }

    [Button]
    public void StartBattle()
    {
        playerBattleship.Refill();
        // The enemy is rebuilt from its level before Refill, so its pools fill to the new maxima.
        enemyBattleship.RecalculateStats();
        enemyBattleship.Refill();
        enemyBattleship.shipAttackAi.enabled = true;
        playerBattleship.allowInput = true;
        playerShipUI.SetActive(true);
        enemyShipUI.SetActive(true);
        battleUI.SetActive(true);
        battleshipPanel.SetActive(false);
        vcam0.gameObject.SetActive(true);
        vcamShip.gameObject.SetActive(false);
        inBattle = true;
        startBattleButton.UpdateText();

        if (!Game.current.hasSeenPirateTutorial)
        {
            tutorial.SetActive(true);
            Game.current.hasSeenPirateTutorial = true;
        }
    }
    public bool inBattle { private set; get; }
    public void EndBattle()
    {
        enemyBattleship.shipAttackAi.enabled = false;
        playerBattleship.allowInput = false;
        playerShipUI.SetActive(false);
        enemyShipUI.SetActive(false);
        battleUI.SetActive(false);
        battleshipPanel.SetActive(true);
        vcam0.gameObject.SetActive(false);
        vcamShip.gameObject.SetActive(true);
        inBattle = false;
        startBattleButton.UpdateText();
    }
    void Update()
    {
    }
}
