/*
 * Refreshes a TMP label once per second through a coroutine that runs for the component's
 * lifetime. FurthestDistance mode shows the furthest distance reached. Goal mode shows the ending
 * distance goal, or the next coral drop distance once that goal has been passed and extra corals
 * are enabled.
 */
using UnityEngine;
using UnityEngine.Localization;
using TMPro;
using System.Collections;
using UnityEngine.UI;

public class GoalText : MonoBehaviour
{
    public TextType textType;
    public TMP_Text text;

    public enum TextType
    {
        Goal,
        FurthestDistance,
    }

    void Reset()
    {
        text = GetComponent<TMP_Text>();
    }

    void Start()
    {
        // The loop never exits. Unity stops it when the object is disabled or destroyed.
        StartCoroutine(SlowUpdateCR());
    }

    IEnumerator SlowUpdateCR()
    {
        while (true)
        {
            if (textType == TextType.FurthestDistance)
            {
                // The format is chosen by current distance, not furthest distance. Below 100 the
                // value is shown with 2 decimal places.
                if (Game.current.distance < 100)
                {
                    text.text = Game.ConvertToString(Game.current.furthestDistance, true, false, 2) + " m";
                }
                else
                {
                    text.text = Game.ConvertToString(Game.current.furthestDistance) + " m";
                }
            }
            else if (textType == TextType.Goal)
            {
                // Past the ending goal, with extra corals from distance enabled, the label moves
                // on to the next coral threshold.
                if (Main.instance.gameData.allowMoreCoralsFromDistance && Game.current.furthestDistance >= EndGame.EndingDistanceGoal)
                {
                    text.text = AscendButton.GetDistanceOfNextCoralDrop().ToString() + "m";
                }
                else
                {
                    text.text = EndGame.EndingDistanceGoal.ToString() + "m";
                }

                if (Game.current.furthestDistance >= EndGame.EndingDistanceGoal)
                {
                    // Turns green once the goal is reached. Nothing in this class sets the colour
                    // back.
                    text.color = Color.green;
                }
            }

            yield return new WaitForSeconds(1);
        }
    }
}
