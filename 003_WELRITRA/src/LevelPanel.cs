/*
 * Animates an experience bar, level text and skill-point text as experience is added over time.
 * Update moves part of expLeftToGain into a temporary experience value each frame. When that value
 * passes the threshold for the temporary level, it carries the remainder into the next level, adds
 * 3 skill points and plays a sound. startDelay turns the component off at first, so Update does
 * not run until the delay has passed.
 */
using NaughtyAttributes;
using System.Collections;
using TMPro;
using UnityEngine;

public class LevelPanel : MonoBehaviour {
    /// <summary>
    /// Time in seconds to play out the whole totalExpToGain, however large it is.
    /// </summary>
    public float levelUpAnimationDuration { get; private set; } = 2;
    public TMP_Text levelText;
    public TMP_Text expText;
    public TMP_Text skillPointsText;
    public BarScript barScript;

    public float startDelay;

    float totalExpToGain = 0;
    float expLeftToGain = 0;
    double tmpExp = 0;
    int tmpLevel = 0;
    int tmpSkillPts = 0;

    /// <summary>
    /// Inspector button that adds 100 experience for testing.
    /// </summary>
    [Button]
    void GainExp() {
        GainExp(100);
    }

    IEnumerator Start() {
        skillPointsText.text = "";
        DisplayCurrentRealValues();

        if (startDelay > 0) {
            // Disabling the component stops Update while the Start coroutine keeps waiting.
            enabled = false;
            yield return new WaitForSeconds(startDelay);
            enabled = true;
        }
    }

    public void GainExp(int expToGain) {
    }

    int GetExpTnl(int level) {
        // Experience to next level grows by 10 per level: level 3 needs 30.
        return level * 10;
    }

    private void Update() {
        if (expLeftToGain > 0) {
            // Each frame takes a share of the total scaled by frame time, capped at what is left.
            // Example: a total of 100, a duration of 2 and a frame of 0.02 seconds gives 1
            // experience per frame.
            float expToGain = Mathf.Min(Time.deltaTime / levelUpAnimationDuration * totalExpToGain, expLeftToGain);

            expLeftToGain -= expToGain;

            tmpExp += expToGain;
            float expTnl = GetExpTnl(tmpLevel);
            // At most one level-up can happen per frame; the excess stays in tmpExp for later
            // frames.
            if (tmpExp >= expTnl) {
                tmpExp -= expTnl;
                tmpLevel += 1;
                tmpSkillPts += 3;
                GetComponent<AudioSource>().Play();
            }

            barScript.setValues(tmpExp, expTnl);
            levelText.text = string.Format("Level {0}", tmpLevel);
            expText.text = Game.ConvertToString(tmpExp) + "/" + expTnl;

            if (tmpSkillPts > 0) {
                skillPointsText.text = string.Format("+{0} Skill Points", tmpSkillPts);
            }
            else {
                skillPointsText.text = "";
            }
        }
        else {
            DisplayCurrentRealValues();
        }
    }

    void DisplayCurrentRealValues() {
    }
}
