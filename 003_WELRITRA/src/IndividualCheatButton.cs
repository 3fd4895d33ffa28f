/*
 * Makes a button run a cheat picked by the index read from its object name; only index 32 acts,
 * clearing the 500-buildings achievement flag before calling GainAchievement for it.
 */
using UnityEngine;
using UnityEngine.UI;

public class IndividualCheatButton : MonoBehaviour
{
    int index;

    private void Start()
    {
        index = Toolbox.getIndex(gameObject.name);
        GetComponent<Button>().onClick.AddListener(ClickedBtn);
    }

    void ClickedBtn()
    {
        if (index == 32) //unlock 500 buildings achiev
        {
            Game.current.achievements[(int)AchievementType.Buildings500] = false;
            AchievementManager.instance.GainAchievement(AchievementType.Buildings500);
        }
    }
}
