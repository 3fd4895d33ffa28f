/*
 * A general menu button whose numeric id picks the action on click, from the settler priorities
 * overview to the guidebook, photo mode, menu tabs, achievements and the job inspector. Ids with
 * no branch do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnClickButton : MonoBehaviour
{
    public int id;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(ClickedBtn);

        // The achievements button (id 5) is hidden when the game data has no achievements.
        if (id == 5 && !Main.instance.gameData.hasAchievements)
        {
            gameObject.SetActive(false);
        }
    }

    void ClickedBtn()
    {
        if (id == 1)
        {
            UIManager.instance.ToggleSettlerPrioritiesOverview();
        }
        else if (id == 2)
        {
            Toolbox.instance.guidebook.Toggle();
        }
        else if (id == 3)
        {
            Toolbox.instance.TogglePhotoMode();
        }
        else if (id == 4)
        {
            // The priorities overview is closed before menu tab 6 opens.
            Toolbox.instance.uiManager.CloseSettlerPrioritiesOverview();
            Toolbox.instance.menuPanelContainer.OpenTab(6);
        }
        else if (id == 5)
        {
            Toolbox.instance.achievementManager.ToggleAchievementsPanel();
        }
        else if (id == 6)
        {
            Toolbox.instance.menuPanelContainer.ShowJobInspectorTab();
        }
    }
}
