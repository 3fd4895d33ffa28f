/*
 * Handles two kinds of battle buttons by id. The id 0 button ends a running battle or opens the
 * pirate-ship picker. An id 1 button starts a battle at a level taken from the button's name index
 * and closes the picker.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StartBattleButton : MonoBehaviour
{
    public TextMeshProUGUI text;
    public int id;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(ClickedBtn);
        if(id == 1) //Battle btn
        {
            // Level labels are one-based, so index 0 shows Level 1.
            text.text = "Level " + (Toolbox.getIndex(name) + 1);
        }
    }

    public void UpdateText()
    {
        if (id == 0)
        {
            // Only the id 0 button changes its label here.
            text.text = BattleshipManager.instance.inBattle? "End Battle": "Start Battle";
        }
    }

    void ClickedBtn()
    {
        if(id == 0)
        {
            if (BattleshipManager.instance.inBattle)
            {
                BattleshipManager.instance.EndBattle();
            }
            else
            {
                // Finds the object whose name is exactly SelectPirateShipPanel* and shows its
                // first child.
                GameObject.Find("SelectPirateShipPanel*").transform.GetChild(0).gameObject.SetActive(true);
            }
        }
        else if(id == 1)
        {
            int idx = Toolbox.getIndex(name);
            // Set before StartBattle so the enemy uses the chosen level.
            BattleshipManager.instance.enemyBattleship.level = idx + 1;
            BattleshipManager.instance.StartBattle();
            GameObject.Find("SelectPirateShipPanel*").transform.GetChild(0).gameObject.SetActive(false);
        }
    }
}
