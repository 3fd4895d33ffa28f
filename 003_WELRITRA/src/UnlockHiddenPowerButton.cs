/*
 * Shows total ascension levels out of 80 as progress toward a hidden power, enables the button
 * only at 80 or more, and hides itself once the power is unlocked. When the final ending exists, a
 * click ascends, marks the power unlocked, autosaves and moves to the finish scene; otherwise it
 * shows a coming-soon message.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UnlockHiddenPowerButton : MonoBehaviour
{
    public const bool USE_SKILL_LEVELS = true;

    public AscendScene ascendScene;
    public Button button;
    public TMP_Text countText;
    public GameObject edgeGlow;

    public static int MAX_COUNT
    {
        get
        {
            return 80;
        }
    }

    bool hasClickedBtn;


    //Start is called before the first frame update
    void Start()
    {

        // Duplicates are removed from the save's discovered list each time this starts.
        Game.current.ascensionSkillsDiscovered = Game.current.ascensionSkillsDiscovered.Distinct().ToList();

        var count = Game.current.ascensionSkillsDiscovered.Count;
        count = Game.current.GetTotalAscensionLevels();


        // max is set before clamping, so 95 levels displays as 80 / 80 and counts as reached.
        bool max = count >= MAX_COUNT;
        if (count > MAX_COUNT)
        {
            count = MAX_COUNT;
        }


        if (max)
        {
            countText.text = "<rainb>" + count + " / " + MAX_COUNT + "</rainb>";
        }
        else
        {
            countText.text = "<color=yellow>" + count + " / " + MAX_COUNT + "</color>";
        }

        button.interactable = max;
        edgeGlow.SetActive(max);

        button.onClick.AddListener(ClickedBtn);


        if (Game.current.hasUnlockedHiddenPower)
        {
            gameObject.SetActive(false);
        }
    }

    void ClickedBtn()
    {
        if (!Main.instance.gameData.hasFinalEnding)
        {
            MessageScript.instance.DisplayMessageWithKey("Coming soon.", "", 2);
            return;
        }

        // Stops a second click from ascending again before the scene changes.
        if (hasClickedBtn)
        {
            return;
        }
        hasClickedBtn = true;

        ascendScene.Ascend();
        // The flag is set before the autosave, so the saved game includes it.
        Game.current.hasUnlockedHiddenPower = true;
        SaveLoad.Autosave();
        CanvasGlobal.instance.TransitionToScene("FinishScene");
    }
}
