/*
 * Shows the boathouse toggle button only when three conditions hold: the housing system is
 * unlocked, the game runs in Photon offline mode, and the current island allows housing.
 */
using UnityEngine;
using UnityEngine.UI;

public class HouseCanvas : MonoBehaviour
{
    public Button toggleBoathouseCanvasBtn;

    void Start()
    {
        toggleBoathouseCanvasBtn.onClick.AddListener(() =>
        {
            UIController.instance.ToggleBoathouseCanvas();
        });
        UpdateUI();
    }

    public void UpdateUI()
    {
        toggleBoathouseCanvasBtn.gameObject.SetActive(Game.current.hasUnlockedHouseBuildingSystem && Photon.Pun.PhotonNetwork.OfflineMode && CheckIfIslandCanBuildHousing(Game.current.currentIsland));
    }

    public static bool CheckIfIslandCanBuildHousing(int island)
    {
        // Only island indices 0 and 2 pass.
        return island == 0 || island == 2;
    }
}
