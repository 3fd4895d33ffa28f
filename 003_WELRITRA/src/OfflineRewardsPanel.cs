/*
 * Presents offline-progress results. Start sets up the home-unlock hint and the
 * maximum-offline-time tooltip. Callers then use one of two SetText overloads: one for home sand
 * rewards, which shows the home thumbnail, and one for run rewards, listing kills, gold and
 * optional resource lines. Both share ShowOfflineTime, which caps the displayed time at the
 * maximum hours, and ShowStatGainText lists auto-levelled attributes.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.SmartFormat;
using UnityEngine.UI;

public class OfflineRewardsPanel : UIPanel
{
    public TMP_Text text1, text2;
    public TMP_Text statGainText;
    public PopupScript maxOfflineTimePopupScript;

    [Header("Home thumbnail")]
    public TMP_Text reach300mText;
    public Image homeThumbnail;

    void Start()
    {
        // The hint shows only until the home is unlocked; 300 is passed into the message as a
        // literal.
        this.reach300mText.gameObject.SetActive(!Game.current.hasUnlockedHome);
        reach300mText.text = string.Format(LoadMessageStrings.GetKey("Reach {0}m to unlock Dream Island, where {1} can be spent."), 300, Item.GetSprite(ItemType.Dreamsand));

        // Smart.Format fills {companionName} from the SmartData field of the same name.
        var smartData = new SmartData
        {
            companionName = "<color=yellow>" + CompanionManager.instance.GetData(CompanionType.Walrus).displayName + "</color>",
        };
        this.maxOfflineTimePopupScript.body = Smart.Format(LoadMessageStrings.GetKey("Unlock {companionName} to increase maximum offline rewards!"), smartData);
    }

    /// <summary>
    /// Drops the fractions of a second: 3725.9 gives 1h 2m 5s, shown as "01h02m05s", while 125
    /// gives "02m05s". D2 only sets a minimum, so 100+ hours prints three digits.
    /// </summary>
    public string FormatTime(double totalSeconds)
    {
        // Compute whole seconds
        long totalSecLong = (long)Math.Floor(totalSeconds);

        // Break down into hours, minutes, seconds
        long hours = totalSecLong / 3600;
        long remainder = totalSecLong % 3600;
        long minutes = remainder / 60;
        long secs = remainder % 60;

        if (hours > 0)
        {
            // Format => [HH]h[MM]m[SS]s
            return $"{hours:D2}h{minutes:D2}m{secs:D2}s";
        }
        else
        {
            // Format => [MM]m[SS]s
            return $"{minutes:D2}m{secs:D2}s";
        }
    }

    void ShowOfflineTime(double secondsOffline, int maximumHours)
    {
        string timeString = FormatTime(secondsOffline);
        // At or beyond the cap it shows the cap instead. With 8 hours, 30000s ≥ 28800 shows "8h /
        // 8h".
        if (secondsOffline >= (new TimeSpan(maximumHours, 0, 0).TotalSeconds))
        {
            timeString = $"{maximumHours}h / {maximumHours}h";
        }

        text1.text = string.Format(LoadMessageStrings.GetKey("Offline for {0}"), timeString);
    }

    public void SetText(double secondsOffline, double dreamsand, double purplesand, int maximumHours)
    {
        ShowOfflineTime(secondsOffline, maximumHours);
        this.homeThumbnail.gameObject.SetActive(true);
        this.text2.text = Item.GetNameAndSprite(ItemType.Dreamsand) + " +" + Game.ConvertToString(dreamsand);
        // Dreamsand is always listed; purplesand only when positive.
        if(purplesand > 0)
        {
            this.text2.text += "\n" + Item.GetNameAndSprite(ItemType.Purplesand) + " +" + Game.ConvertToString(purplesand);
        }
    }

    public void SetText(double secondsOffline, int maximumHours, int monstersKilled, double gold, double exp, float essenceGained, float darknessToGain, long spToGain, int potions, float extraDistance, long fishes, long pearlsGained, long shinyPearlsGained)
    {
        ShowOfflineTime(secondsOffline, maximumHours);
        this.homeThumbnail.gameObject.SetActive(false);

        string fishTxt = "";
        // Fish and pearl parts share one line separated by spaces, ending with a newline only if
        // any part was added.
        if(fishes > 0)
        {
            fishTxt += $"+{fishes}<sprite name=Fish>  ";
        }
        if(pearlsGained > 0)
        {
            fishTxt += "+" + Game.ConvertToString(pearlsGained) + Item.GetSprite(ItemType.Pearl) + "  ";
        }
        if(shinyPearlsGained > 0)
        {
            fishTxt += "+" + Game.ConvertToString(shinyPearlsGained) + Item.GetSprite(ItemType.Shiny_Pearl) + "  ";
        }
        if(!string.IsNullOrEmpty(fishTxt))
        {
            fishTxt += "\n";
        }

        // Kills and gold always appear; every other line appears only when positive, and each ends
        // with a newline.
        text2.text =
            (LoadGeneralStrings.GetKey("Monsters killed") + ": " + Game.ConvertToString(monstersKilled)) + "\n" +
            "+" + Game.ConvertToString(gold) + " " + Item.GetSprite(ItemType.Gold) + "\n" +
            (exp <= 0 ? "" : "+" + Game.ConvertToString(exp) + " " + Item.GetSprite(ItemType.Experience) + "\n") +
            (spToGain <= 0 ? "" : "+" + Game.ConvertToString(spToGain) + " " + Item.GetSprite(ItemType.Skill_Point) + "\n") +
            (essenceGained <= 0 ? "" : "+" + Game.ConvertToString(essenceGained) + " " + Item.GetSprite(ItemType.Essence) + "\n") +
            (darknessToGain <= 0 ? "" : "+" + Game.ConvertToString(darknessToGain) + " " + Item.GetSprite(ItemType.Darkness) + "\n") +
            (potions <= 0 ? "" : "+" + Game.ConvertToString(potions) + " " + Item.GetSprite(ItemType.Potion) + "\n") +
            fishTxt +
            (extraDistance <= 0 ? "" : LoadGeneralStrings.GetKey("Distance") + " +" + Game.ConvertToString(extraDistance) + "m\n");
    }

    public void ShowStatGainText(int[] statsBeforeOfflineProgress, int[] statsAfterOfflineProgress)
    {
        statGainText.text = "";

        var textList = new List<string>();
        // Array positions are AttributeType values, and only increases are listed. Before {5,3}
        // and after {7,3} gives one entry for attribute 0, "+2".
        for (int x = 0; x < statsBeforeOfflineProgress.Length; x++)
        {
            int increase = statsAfterOfflineProgress[x] - statsBeforeOfflineProgress[x];
            if (increase > 0)
            {
                // Uses the enum member name itself, not a localized label.
                string attributeName = ((AttributeType)x).ToString();
                textList.Add($"{attributeName} +{increase}");
            }
        }
        if (textList.Count > 0)
        {
            statGainText.text = "<color=grey>" + LoadGeneralStrings.GetKey("Auto-leveled") + ":</color>\n" + string.Join(", ", textList);
        }
    }

    /// <summary>
    /// Its field name must match the {companionName} placeholder.
    /// </summary>
    public struct SmartData
    {
        public string companionName;
    }
}
