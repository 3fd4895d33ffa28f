/*
 * Each button stands for one landing pad look. An index computed from the GameObject's name picks
 * both the icon from the prefab's sprite array and the visual applied to the selected pad. An open
 * human cannon UI is then reopened.
 */
using UnityEngine;
using UnityEngine.UI;

public class PadTypeButton : MonoBehaviour
{
    public InfoPanel infoPanel;
    public Image icon;
    public Button button;

    private int index = 0;

    void Start()
    {
        index = Toolbox.getIndex(name);
        button.onClick.AddListener(ClickedBtn);
        icon.sprite = Toolbox.instance.buildingManager.GetBuildingData(BuildingType.Landing_Pad).prefab.GetComponent<LandingPad>().landingPadSprites[index];
    }
    public void ClickedBtn()
    {
        infoPanel.building.GetComponent<LandingPad>().SetVisualObject(index);
        if (UIManager.instance.isHumanCannonUiOpen)
        {
            UIManager.instance.humanCannonUi.Reopen();
        }
    }
}
