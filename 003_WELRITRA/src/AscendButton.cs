/*
 * Starts an ascension from a button that shows the coral reward, asks for confirmation, then saves
 * a backup and switches to the ascend scene. In the game scene, Start hides the button until the
 * run is won and ascension is available. It also refreshes the reward label on each enemy death.
 * Hovering shows a tooltip about the next distance at which a sentinel kill would raise the coral
 * reward.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AscendButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public TMP_Text coralCountText;
    public PopupScript popupScript;

    bool isPointerHoveringOver;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(ClickedBtn);

        // In the game scene the button stays visible only when the run is won and the ascension
        // feature is on, and the reward label is refreshed each time the enemy dies.
        if (Scenes.isGameScene)
        {
            if (!Game.current.hasWon || !Main.instance.gameData.hasAscension)
                gameObject.SetActive(false);

            Toolbox.instance.enemySpawner.enemy.onDead += UpdateCoralRewardText;
        }

        if (Game.current.ascensions < 3)
        {
            popupScript.body2 = LoadMessageStrings.GetKey("Tip: Push further to get more corals, granting you a bigger boost in your next ascension.");
        }

        UpdateCoralRewardText();
    }

    public void UpdateCoralRewardText()
    {
        if (coralCountText != null)
            coralCountText.text = "+" + AscendScene.GetCurrentCoralRewardAmount();
    }

    void ClickedBtn()
    {
        int coralCountAmount = AscendScene.GetCurrentCoralRewardAmount();
        string coralsString = coralCountAmount.ToString() + $" <rainb>{Item.GetNameAndSprite(ItemType.Coral)}</rainb>";

        // On Yes with ascension enabled, the game scene first runs its save operations. Then a
        // backup save named _BeforeAscensionBackup is written, GiveCorals is set for the ascend
        // scene and the transition starts. Without ascension, a different popup is opened instead.
        PopupBox.instance.OpenPopup(53, new string[]{ coralsString }, () =>
        {
            if (Main.instance.gameData.hasAscension)
            {
                if (Scenes.isGameScene)
                    SaveGame.DoSaveOperations(false);

                CanvasGlobal.instance.savefileManager.ActuallySave("_BeforeAscensionBackup");
                AscendScene.GiveCorals = true;
                CanvasGlobal.instance.TransitionToAscendScene();
            }
            else PopupBox.instance.OpenPopup(14, null, null, null, BtnOptions.PullDefaultValuesSheetTable);
        }, null, BtnOptions.YesNo);
    }

    /// <summary>
    /// Rounds the distance of the highest natural sentinel defeated up to the next multiple of 100,
    /// and an exact multiple moves one step further. Example: 250 gives floor(2.5) + 1 = 3, so 300,
    /// while 300 gives 400.
    /// </summary>
    public static int GetDistanceOfNextCoralDrop()
    {
        return (Mathf.FloorToInt(EnemySpawner.GetDistanceFromLevel(Game.current.highestLevelNaturalSentinelDefeated) / 100f) + 1) * 100;
    }

    void UpdateTooltip()
    {
        if (!isPointerHoveringOver)
        {
            return;
        }

        if (Main.instance.gameData.allowMoreCoralsFromDistance == true)
        {
            int distanceOfNextCoralDrop = GetDistanceOfNextCoralDrop();
            int nextCoralRewardAmount = AscendScene.GetCoralRewardOnDefeatingBossAtDistance(distanceOfNextCoralDrop);

            popupScript.body = string.Format(
                LoadMessageStrings.GetKey("Defeat sentinel at {0} to get {1}"),
                $"<color=yellow>{Game.ConvertToString(distanceOfNextCoralDrop, showDecimals: true)}m</color>",
                $"<color=green>+{nextCoralRewardAmount}</color> {Item.GetSprite(ItemType.Coral)}"
            );

            popupScript.updatePopup();
        }
        else if (Game.current.ascensions == 0)
        {
            popupScript.body = LoadMessageStrings.GetKey("You can push further to get more corals in the next ascension.");
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isPointerHoveringOver = true;
        UpdateTooltip();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isPointerHoveringOver = false;
    }
}
