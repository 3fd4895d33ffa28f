/*
 * Shows one mission in the raid menu. Start reads the index from the object's name, builds a
 * preview Mission with an empty party and labels the button with the mission number and localized
 * name. A click hands that Mission to RaidUI.SelectMission.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MissionButton : MonoBehaviour
{
    int index;

    Mission mission;

    // Start is called before the first frame update
    void Start()
    {
        index = Toolbox.getIndex(name);
        // With an empty party the preview shows the no-settler values, such as 0% success and the
        // unreduced duration.
        mission = new Mission(index, new List<Character>());

        GetComponent<Button>().onClick.AddListener(ClickedBtn);

        // Missions are labelled from 1, so index 0 shows as mission 1.
        GetComponentInChildren<TextMeshProUGUI>().text = "<size=75%><color=#cccccc>" + LoadGeneralStrings.GetKey("Mission") + " " + (index+1) + "</color></size>\n" + mission.name;
    }

    void ClickedBtn()
    {
        RaidUI.instance.SelectMission(mission);
    }

}
