/*
 * Tracks progress toward building the rocket and launching it. The part count is the number of
 * true flags in Game.current.rocketPartsUsed. UpdateUI draws the percentage and fill, builds the
 * rocket once enough parts are used, refreshes each part button and looks up the built rocket.
 * OnEnable hides the launch panel, refreshes the display and either unlocks or disables the launch
 * button. Launch opens the launch panel only after fuel is inserted. The two launch choices save
 * and change scene in offline mode, or show a dialog otherwise.
 */
using NaughtyAttributes;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RocketPanel : UIPanel
{
    public TMP_Text percentText, rocketPartCountText, itemCountText;
    public Image rocketBg;
    public Image rocketFill;
    public Image[] doors;
    public Animator lockedAnimator;
    public Button launchBtn, cheatAddRocketPartBtn;
    public GameObject blockerForLaunchBtn2;
    int rocketPartsUsed { get {
            int count = 0;
            for (int i = 0; i < Game.current.rocketPartsUsed.Length; i++)
                if (Game.current.rocketPartsUsed[i]) count++;
            return count;
        }
    }
    /// <summary>
    /// With one part required, a single used part gives 100% and a full fill.
    /// </summary>
    int rocketPartsRequired = 1;
    RocketPartButton[] rocketPartBtns = new RocketPartButton[0];
    [Header("Launch Panel")]
    public GameObject launchPanel;
    public Button launchBtn1, launchBtn2, assignSettlersBtn;
    public TMP_Text assignSettlerCountText;
    public TMP_Text newGamePlusComingSoonText;

    BuildingScript rocket;

    void OnEnable()
    {
        // Part buttons are cached on the first enable only; an empty array marks them as not yet
        // collected.
        if (rocketPartBtns.Length == 0) rocketPartBtns = GetComponentsInChildren<RocketPartButton>();
        launchPanel.SetActive(false);
        UpdateUI();

        if (Game.current.hasBuiltRocket)
        {
            InstantlyUnlockLaunchBtn();
        } else
        {
            // Disabling the Button component ignores clicks until PlayUnlockAnimation or
            // InstantlyUnlockLaunchBtn enables it again.
            launchBtn.enabled = false;
        }
    }

    void Start()
    {
        launchBtn.onClick.AddListener(Launch);
        launchBtn1.onClick.AddListener(ClickedLaunchBtn1);
        launchBtn2.onClick.AddListener(ClickedLaunchBtn2);
        assignSettlersBtn.onClick.AddListener(ClickedAssignSettlerBtn);
        cheatAddRocketPartBtn.onClick.AddListener(CheatAddRocketPart);
    }

    void Update()
    {
        // rocket stays null until UpdateUI finds the built rocket.
        if (rocket)
        {
            assignSettlerCountText.text = rocket.assignedCharacters.Count.ToString() + "/" + rocket.maxCharactersAssigned.ToString();
        }
    }

    public void Launch()
    {
        if (Game.current.hasInsertedRocketFuel)
        {
            launchPanel.SetActive(true);
        } else
        {
            CostPopup.instance.OpenPopup(CostPopupType.Rocket);
        }
    }

    void ClickedAssignSettlerBtn()
    {
        BuildingManager.instance.SelectBuilding(rocket);
        Toolbox.instance.menuPanelContainer.SelectTab(7);
    }


    void ClickedLaunchBtn1()
    {
        // In offline mode the achievement is granted before the scene change. Online play only
        // shows a dialog.
        if (PhotonNetwork.OfflineMode)
        {
            AchievementManager.instance.GainAchievement(AchievementType.Beyond_the_sea);
            Dialog.instance.SaveGameAndGoToEndingBeyondTheSeaScene();
        } else
        {
            Dialog.instance.Display(91);   
        }
    }

    void ClickedLaunchBtn2()
    {
        if (PhotonNetwork.OfflineMode)
        {

            AchievementManager.instance.GainAchievement(AchievementType.RocketLaunch);
            Dialog.instance.SaveGameAndGoToRocketCinematicScene();
        } else
        {
            Dialog.instance.Display(230);
        }
    }

    public void PlayUnlockAnimation()
    {
        lockedAnimator.enabled = true;
        launchBtn.enabled = true;
    }

    void InstantlyUnlockLaunchBtn()
    {
        foreach (var door in doors)
        {
            door.gameObject.SetActive(false);
        }
        // Skip to complete state
        if (lockedAnimator.enabled)
        {
            // A normalized time of 1 starts the state at its end, so the door-opening animation is
            // skipped.
            lockedAnimator.Play(0, -1, 1);
        }
        launchBtn.enabled = true;
    }

    public void UpdateUI()
    {
        cheatAddRocketPartBtn.gameObject.SetActive(Game.current.developerMode);

        // Example: 0 of 1 parts gives "0%\n(0/1)". Mathf.Min keeps the text at 100% if more parts
        // than required are used.
        percentText.text = Mathf.Min((float)rocketPartsUsed / rocketPartsRequired * 100, 100).ToString("F0") + "%" + "\n(" + rocketPartsUsed + "/" + rocketPartsRequired + ")";
        rocketPartCountText.text = Inventory.instance.getItemCount(ItemType.RocketPart).ToString() ?? "";
        rocketFill.fillAmount = (float)rocketPartsUsed / rocketPartsRequired;

        // Setting hasBuiltRocket inside BuildRocketOnAllClients makes this branch run only once
        // per save.
        if (rocketPartsUsed >= rocketPartsRequired && !Game.current.hasBuiltRocket)
        {
            BuildRocketOnAllClients();
        }

        foreach (RocketPartButton rpb in rocketPartBtns)
        {
            rpb.UpdateUI();
        }

        if (Game.current.hasBuiltRocket)
        {
            if (rocket == null)
            {
                // The lookup is done lazily and then kept; a Rocket building must exist once
                // hasBuiltRocket is true.
                rocket = BuildingManager.instance.GetBuildingByType(BuildingType.Rocket);
            }
            assignSettlerCountText.text = rocket.assignedCharacters.Count.ToString() + "/" + rocket.maxCharactersAssigned.ToString();
        }

        newGamePlusComingSoonText.gameObject.SetActive(Main.instance.gameData.hasNewGamePlus);
    }

    void BuildRocketOnAllClients()
    {
        PlayUnlockAnimation();
        BuildingManager.instance.Build(BuildingType.Rocket, Singleton<AstroIsland>.instance.rocketGrid.position);
        Game.current.hasBuiltRocket = true;
        print("Rocket built");
    }

    [Button]
    void CheatAddRocketPart()
    {
        // Adds only the first part among indices 0 to 7 that has not been found yet, then redraws.
        for (int i = 0; i < 8; i++)
        {
            if (!Game.current.rocketPartsFound[i])
            {
                Toolbox.AddRocketPartToInventory(i);
                break;
            }
        }
        UpdateUI();
    }
}
