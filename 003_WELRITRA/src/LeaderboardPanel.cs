/*
 * Shows one leaderboard row. DisplayPlayer fills the name, the rank and the value of the currently
 * selected PlayFab statistic from a leaderboard entry, and requests that player's user data.
 * SetPlayerGame then fills the other columns, the hover popup and the thumbnail from a saved Game,
 * leaving the selected statistic's column holding the leaderboard value.
 */
using UnityEngine;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine.UI;
using NaughtyAttributes;
using System.Collections.Generic;

public class LeaderboardPanel : MonoBehaviour
{
    public bool isLocalPlayer; // Is this who you are currently logged in with?
    public TextMeshProUGUI rankText; // Your ranking
    public TextMeshProUGUI nameText; // Your name
    public TextMeshProUGUI settlersText; // How many settlers you have
    public TextMeshProUGUI botsText;
    public TextMeshProUGUI daysWonText; // How many days you have won the game
    public TextMeshProUGUI buildingsText;
    public TextMeshProUGUI researchText;
    public TextMeshProUGUI inventoryValueText;
    public Image thumbnail;
    public List<Sprite> charactersPicture;

    [HideInInspector] public Leaderboard leaderboard;
    
    public string playFabId;
    public string displayName;
    /// <summary>
    /// Row position that Awake derives from the GameObject's name through Toolbox.getIndex; a
    /// negative value leaves the rank text untouched.
    /// </summary>
    int index;
    
    public PopupScript popupScript;
    public PopupScript thumbnailPopupScript;
    Game game;

    /// Cleans the text before loading in
    public void ResetTexts()
    {
        // The rank text is left as it is, so a fixed row keeps its number while it reloads.
        nameText.text = settlersText.text = botsText.text = daysWonText.text = inventoryValueText.text =
            buildingsText.text = researchText.text = "";
        popupScript.title = popupScript.body = "";
        thumbnail.gameObject.SetActive(false);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    private void Awake()
    {
        // A non-negative index shows a one-based rank, so index 0 shows 1.
        index = Toolbox.getIndex(name);
        if(index >= 0)
        {
            rankText.text = (index + 1).ToString();
        }   
        thumbnailPopupScript.popupDirection = popupScript.popupDirection;
    }

    /// <summary>
    /// Maps a statistic name to the column that shows it; unknown names give null.
    /// </summary>
    TextMeshProUGUI GetTextToWriteScoreOn(string statName)
    {
        switch (statName)
        {
            case "BuildingCount":
                return buildingsText;
            case "BotCount":
                return botsText;
            case "SettlerCount":
                return settlersText;
            case "InventoryTradeValue":
                return inventoryValueText;
            case "TotalResearchLevels":
                return researchText;
            case "DayBuiltAirEngine":
                return daysWonText;
            default:
                return null;
        }
    }

    public void DisplayPlayer(PlayerLeaderboardEntry player, string playFabId)
    {
        ResetTexts();
        this.playFabId = playFabId;
        // A missing or empty display name shows the localized guest label.
        if (player.DisplayName == null || player.DisplayName == "")
        {
            displayName = LoadGeneralStrings.GetKey("Guest");
        }
        else
        {
            displayName = player.DisplayName;
        }


        nameText.text = displayName;
        // PlayFab positions are zero-based, so first place has position 0 and shows 1.
        rankText.text = (player.Position + 1).ToString();
        GetTextToWriteScoreOn(PlayFabLeaderboard.instance.statName).text = Game.ConvertToString(player.StatValue);

        // This only sends a request; the other stat columns stay empty until SetPlayerGame fills
        // them.
        GetSetUserData.instance.GetUserData(player.PlayFabId);

        gameObject.SetActive(true);
    }

    /// <summary>
    /// The attribute lets this run from the inspector; it copies the encrypted save string of the
    /// last Game given to this row.
    /// </summary>
    [Button]
    void CopySaveStringToClipboard()
    {
        GUIUtility.systemCopyBuffer = SaveLoad.getSaveFileStringEncrypted(game);
    }

    public void SetPlayerGame(Game game)
    {
        this.game = game;
        // Cleared first, so a reused row whose new player has no screenshot keeps no old image in
        // its popup.
        thumbnailPopupScript.sprite = null;
        if (game != null)
        {
            TextMeshProUGUI preferredText = GetTextToWriteScoreOn(PlayFabLeaderboard.instance.statName);
            // The column for the ranked statistic is skipped, so the save data does not replace
            // the value that came from the leaderboard.
            if(settlersText != preferredText)
                settlersText.text = game.humanCount.ToString();

            if (botsText != preferredText)
                botsText.text = game.botCount.ToString();

            if (buildingsText != preferredText)
                buildingsText.text = game.buildingSaveDatas.Length.ToString();

            if (researchText != preferredText)
                researchText.text = game.totalResearchLevels.ToString();

            if (inventoryValueText != preferredText)
                inventoryValueText.text = Game.ConvertToString(game.inventoryTotalTradeValue);

            // A day of 0 is shown as a dash instead of a day number.
            if (daysWonText != preferredText)
                daysWonText.text = game.dayBuiltAirEngine != 0 ? game.dayBuiltAirEngine.ToString() : "-";


            popupScript.title = game.savefileName;
            popupScript.body = StatsText.GetStatsTextFromGame(game);

            // The thumbnail appears only when the save carries a non-empty screenshot string,
            // which is converted into a sprite.
            if (game.screenshot != null && game.screenshot != "")
            {
                thumbnail.sprite = TextToImage.ConvertStringToSprite(game.screenshot);
                thumbnailPopupScript.sprite = thumbnail.sprite;
                thumbnail.gameObject.SetActive(true);
            }
        }
    }
}
