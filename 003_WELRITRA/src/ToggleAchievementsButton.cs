/*
 * Wires the referenced button to toggle the achievements panel on click; Reset takes the button
 * from this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleAchievementsButton : MonoBehaviour
{

    public Button button;


    void Reset() {

        button = GetComponent<Button>();

    }

    // Use this for initialization
    void Start()
    {

        button.onClick.AddListener( ClickedBtn );

    }

    void ClickedBtn() {

        AchievementManager.instance.ToggleAchievementsPanel();

    }
}
