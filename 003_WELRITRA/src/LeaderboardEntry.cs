/*
 * Fills one leaderboard row from a Steam LeaderboardEntry_t: the rank, the persona name, a score
 * formatted for that board, the avatar, and a popup built from the optional details array.
 * ResetToDefaultTexts puts the row back to placeholders. Rows marked isPlayerRank stay hidden
 * unless DisplayPlayerRank receives a rank of 10 or more. When the entry's persona name equals the
 * local user's, the row plays a white flash; otherwise the flash object is switched off.
 */
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardEntry : MonoBehaviour
{
    public TMP_Text rankText;
    public TMP_Text nameText;
    public TMP_Text scoreText;
    public Image profileImage;
    public Sprite defaultProfileSprite;
    public PopupScript popupScript;
    public Animator whiteFlash;
    public Button deleteBtn;
    /// <summary>
    /// Rows with this set never get placeholder texts; ResetToDefaultTexts hides them, and
    /// DisplayPlayerRank shows them only for a rank of 10 or higher.
    /// </summary>
    public bool isPlayerRank;
    string leaderboardName;
    CSteamID steamId;

    public void DisplayPlayerRank(LeaderboardEntry_t leaderboardEntry, string leaderboardName, int[] details = null)
    {
        string text = "";
        steamId = leaderboardEntry.m_steamIDUser;
        this.leaderboardName = leaderboardName;
        if (leaderboardName == "Distance") text = "m";
        // The delete button appears only when running in the editor with developer mode on.
        deleteBtn.gameObject.SetActive(Application.isEditor && Game.current.developerMode);

        int rank = leaderboardEntry.m_nGlobalRank;
        string name = SteamFriends.GetFriendPersonaName(leaderboardEntry.m_steamIDUser);
        int score = leaderboardEntry.m_nScore;

        rankText.text = rank.ToString() ?? "";
        nameText.text = name ?? "";

        if (leaderboardName == "Fastest Ascension") //Ascension Fastest Time
        {
            scoreText.text = Game.FormatTimeSpanToString(score, true);
        }
        else
        {
            // N0 adds group separators and no decimals, so a Distance score of 12345 shows as
            // "12,345m" under a comma-grouping culture.
            scoreText.text = score.ToString("N0") + text;
        }
        profileImage.sprite = GetSteamProfilePicture.GetSteamProfileImage(leaderboardEntry.m_steamIDUser);

        if (details != null)
        {
            print(details.Length.ToString() + ":" + this.name);
            // Index 2 is distance, 4 is coral, 3 is ascensions, 0 is playtime and 1 is offline
            // duration; an array shorter than five leaves the previous popup body in place.
            if (details.Length >= 5)
            {
                popupScript.body = LoadGeneralStrings.GetKey("Distance") + ": <color=#00ffff>" + Game.ConvertToString(details[2], true) + "m</color>" +
                            "\n" + Item.GetName(ItemType.Coral) + ": <color=#00ffff>" + Game.ConvertToString(details[4], true) + "</color>" +
                            "\n" + LoadGeneralStrings.GetKey("Ascension") + ": <color=#00ffff>" + Game.ConvertToString(details[3], true) + "</color>" +
                            "\n" + LoadMessageStrings.GetKey("Playtime") + ": <color=#00ffff>" + Game.FormatTimeSpanToString(details[0], true) + "</color>" +
                            "\n" + LoadGeneralStrings.GetKey("Offline duration") + ": <color=#00ffff>" + Game.FormatTimeSpanToString(details[1], true) + "</color>";
            }
        }
        else
        {
            Debug.LogError("Failed to get other player's details:" + name + "\n" + this.name);
            popupScript.body = "";
        }

        //Hide player row if rank is below 10
        if (isPlayerRank)
        {
            gameObject.SetActive(rank >= 10);
        }

        if (name == SteamFriends.GetPersonaName()) //It's me
        {
            FlashWhite();
        }
        else
        {
            whiteFlash.gameObject.SetActive(false);
        }
    }

    void FlashWhite()
    {
        whiteFlash.gameObject.SetActive(true);
        whiteFlash.Play(0, -1, 0);
    }

    public void ResetToDefaultTexts()
    {
        if (isPlayerRank)
        {
            gameObject.SetActive(false);
            return;
        }
        // The placeholder rank is the Toolbox.GetIndex value of the object's name plus one, so an
        // index of 4 shows "5".
        rankText.text = (Toolbox.GetIndex(this.name) + 1).ToString() ?? "";
        nameText.text = "-";
        scoreText.text = "-";
        profileImage.sprite = defaultProfileSprite;
    }
}
