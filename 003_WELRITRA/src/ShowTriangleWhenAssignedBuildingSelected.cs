/*
 * Each frame the triangle is shown when this character's assigned building is the selected
 * building, or when the school panel is open with this character selected; otherwise it is hidden.
 */
using UnityEngine;

public class ShowTriangleWhenAssignedBuildingSelected : MonoBehaviour
{
    public Character character;
    public GameObject triangle;

    /// <summary>
    /// Unity calls Reset in the editor when the component is added, so character defaults to the
    /// Character on the same object.
    /// </summary>
    private void Reset()
    {
        character = GetComponent<Character>();
    }

    private void Update()
    {
        // The null check keeps a character without a building from matching when no building is
        // selected and selectedBuilding is also null.
        if (character.assignedBuilding != null && character.assignedBuilding == BuildingManager.instance.selectedBuilding)
        {
            triangle.SetActive(true);
            return;
        }

        if (School.instance != null && School.instance.isSchoolPanelOpen && School.instance.schoolPanel.selectedCharacter == character)
        {
            triangle.SetActive(true);
            return;
        }

        triangle.SetActive(false);
    }
}
