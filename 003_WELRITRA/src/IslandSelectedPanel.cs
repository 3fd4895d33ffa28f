/*
 * Panel for the island chosen on AirUI: its close button deselects it, and each frame it shows
 * that island's assigned-plane count.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class IslandSelectedPanel : MonoBehaviour
{
    public Button closeBtn;
    public TextMeshProUGUI planeCountText;
    void Start()
    {
        closeBtn.onClick.AddListener(() => AirUI.instance.DeselectIsland());
    }

    void Update()
    {
        planeCountText.text = AirUI.instance.selectedIsland.planesAssignedToThisIsland.Count.ToString();
    }
}
