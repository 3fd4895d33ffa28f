/*
 * Holds a BuildingData and shows its display name on the text label.
 */
using UnityEngine;
using TMPro;

public class PriorityButton : MonoBehaviour
{
    public TextMeshProUGUI text;
    public BuildingData data;

    public void Initialize(BuildingData data)
    {
        this.data = data;
        text.text = data.displayName;
    }
}
