using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TDBuildingManager : MonoBehaviour
{
    public static TDBuildingManager instance;
    [Header("Auto assigned")]
    public TDBuilding selectedBuilding;
    public TDBuilding ghost;
    public TDGridButton[] gridButtons;
    public GameObject gridGroup;
    public TDInfoPanel tdInfoPanel;
    public GridButton lastHoveredGb;

    public Material ghostBlueMat;
    public Material ghostRedMat;

    public TextMeshProUGUI atomsText;

    public List<TDBuilding> buildings = new();
    private void Awake()
    {
        instance = this;
        // The true argument finds grid buttons under a hidden gridGroup too.
        gridButtons = gridGroup.GetComponentsInChildren<TDGridButton>(true);
        if(disableSettingButton)
            GameObject.Find("SettingButton").SetActive(false);
    }
    public BuildingData[] datas;
    public bool disableSettingButton;
    // Start is called before the first frame update
    void Start()
    {
        tdInfoPanel.Close();

        //Fix catnip flashing issue
        QualitySettings.shadowDistance *= 2;
    }
    //Create a "ghost" building that's unplaced
    public void CreateGhost(BuildingData data)
    {
        // The ghost starts at 9999 and TryToBuildSelectedBuilding refuses to build while it is
        // above 9000, so it only builds once the ghost has been moved onto a grid.
        ghost = Instantiate(data.prefab, new Vector3(9999,0,9999), Quaternion.identity).GetComponent<TDBuilding>();//Put it farther away because somehow there's an enemy spawned detection there when a tower is placed in (0,0,0)
        ghost.ConvertToGhost();
    }

    //Select an existing building to show its info panel
    public void SelectBuilding(TDBuilding building)
    {
        selectedBuilding = building;
        tdInfoPanel.SelectBuilding(building);
    }

    public void DeselectBuilding()
    {
        selectedBuilding = null;
        isMoving = false;
        tdInfoPanel.Close();
    }

    void Update()
    {
        atomsText.text = Game.ConvertToString(Game.current.atoms, true, false);
        if (Input.GetKeyDown(KeyCode.R))
        {
            if (ghost != null)
                ghost.transform.Rotate(new Vector3(0, 90, 0));

            if (selectedBuilding != null)
                selectedBuilding.transform.Rotate(new Vector3(0, 90, 0));
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ExitBuildMode();
            DeselectBuilding();
        }
    }
    public void ExitBuildMode()
    {
        SetGridsActiveSelf(false);

        if (ghost != null)
            Destroy(ghost.gameObject);
    }
    public TDGridButton GetGridAtPosition(Vector3 position)
    {
        foreach (TDGridButton gb in gridButtons)
        {
            Transform t = gb.transform;
            // Matches within 0.1 on each axis, so positions must be snapped to a cell.
            if (Mathf.Abs(t.position.x - position.x) < .1f
                && Mathf.Abs(t.position.y - position.y) < .1f
                && Mathf.Abs(t.position.z - position.z) < .1f)
            {
                return gb;
            }
        }
        Debug.Log("No grid at " + position);
        return null;
    }

    public void SetGridsActiveSelf(bool activeSelf)
    {
        isMoving = false;
        gridGroup.SetActive(activeSelf);
    }
    public bool TryToBuildSelectedBuilding()
    {
        return ghost != null && ghost.transform.position.x < 9000 && ghost.transform.position.z < 9000 && TryToBuild(ghost.buildingData, ghost.transform.position, ghost.transform.rotation);

    }

    public bool isMoving;
    /// <summary>///// Common Building methods
	/// Success:bool success Try to build a building at a position
	/// </summary>
	/// <param name="data">The BuildingData to use to build</param>
	/// <param name="position">The position to place the building</param>
	/// <param name="rotation">The rotation of the building</param>
	bool TryToBuild(BuildingData data, Vector3 position, Quaternion rotation)
    {
        // CheckIfEnoughAtoms takes the cost; the new building adds itself to buildings in its
        // Start.
        if (TDIsland.instance.CheckIfEnoughAtoms(data.airEntityData.cost))
        {
            //Instantiate
            Instantiate(data.prefab, position, rotation, transform);
            return true;
        }
        else
            return false;
    }

    //Move building to a free grid position
    public void MoveBuilding(TDBuilding building, Vector3 newPos)
    {
        //Clear previous old
        building.gridButton.building = null;

        building.transform.position = newPos;

        //Initialize new position
        building.gridButton = GetGridAtPosition(newPos);
        building.gridButton.building = building;
        ExitBuildMode();
    }
}
