/*
 * Toggles one building type in a character's exclusion list and shows red when it is excluded,
 * green when it is not. SetData fills the icon and popup text, and UpdateUI binds the character
 * and colors the button. A click before a character is bound does nothing.
 */
using UnityEngine;
using UnityEngine.UI;


public class ExcludeBuildingPriorityButton : MonoBehaviour
{
    /// <summary>
    /// Read from data on every use, so SetData must run before UpdateUI or a click.
    /// </summary>
    private BuildingType buildingType { get { return data.buildingType; } }
    public BuildingData data;

    public PopupScript popupScript;
    public Image image;

    public Image icon;

    public bool isRed;

    private Character c;

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => ClickedBtn());
    }

    public void SetData(BuildingData _data)
    {
        data = _data;
        popupScript.body = data.displayName;
        icon.sprite = data.icon;
    }

    public void UpdateUI(Character c)
    {
        this.c = c;

        if (c == null)
        {
            Debug.LogError("character is null!" + "\n@ExcludeBuildingPriorityButton.cs");
            return;
        }

        isRed = c.excludedBuildings.Contains(buildingType);
        image.color = isRed ? Color.red : Color.green;
    }

    private void ClickedBtn()
    {
        if(c != null)
        {
            // Each click flips membership, so two clicks return the list to its earlier state.
            if (c.excludedBuildings.Contains(buildingType))
            {
                c.excludedBuildings.Remove(buildingType);
            }
            else
            {
                c.excludedBuildings.Add(buildingType);
            }
            UpdateUI(c);
        }        
    }

}
