/*
 * Sets up an editor-only build mode, gated by isFairfrozen, that swaps the normal layout for a
 * bridge at the origin. Start clears the world decks, makes sure the origin holds a bridge, and
 * hides listed objects after 0.1 s. Initialize marks the save once, grants items and research, and
 * resets its building list on that first run. It then hides the default buildings and replaces all
 * grids with bridge-only ones.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering.PostProcessing;
using TMPro;
using UnityEngine.UI;

public class Fairfrozen : MonoBehaviour
{
    public bool isFairfrozen;
    public BuildingManager bm;
    public GridButton gridButtonPrefab;

    public GameObject[] objsToDeactivate;
    public GameObject[] defaultBuildings;
    public GameObject highQualityWater;

    [NaughtyAttributes.Button]
    void DeleteAllBuildings(){
        // Replaces the save's whole building list with a single bridge at the origin, unrotated.
        Game.current.buildingSaveDatas = new BuildingSaveData[]{
            new BuildingSaveData(){
                buildingType = BuildingType.Bridge,
                xPos = 0,
                yPosition = 0,
                zPos = 0,
                rotationY = 0
            }
        };
    }
    public void Initialize(){
        if(!Application.isEditor || !isFairfrozen)
            return;

        // The save flag limits the cheats and the building reset to the first call for a given
        // save. Later calls only hide the default buildings and rebuild the grids.
        if(!Game.current.isFairfrozen){
            Game.current.isFairfrozen = true;
            print("Initializing Fairfrozen");
            Inventory.instance.GainHundredOfEveryItemCheat();
            Toolbox.instance.researchManager.ResearchEverythingInstantly();
            DeleteAllBuildings();
        }
        foreach (var item in defaultBuildings)
        {
            item.SetActive(false);
        }
        HideHavendockGrids();
    }

    void Awake()
    {
    }

    void HideHavendockGrids()
    {
        // Existing grid objects are destroyed and the button list is emptied before new buttons
        // are added through AddGrid.
        for (int i = 0; i < bm.gridGroups.transform.childCount; i++)
        {
            Destroy(bm.gridGroups.transform.GetChild(i).gameObject);
        }
        bm.gridButtons = new GridButton[]{};
        bm.canBuildOnBridges = true;
        // Builds 2 by 100 grid buttons, with x at 0 and 1 and z from 0 down to -99. That makes 200
        // bridge-only buttons.
        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j > -100; j--)
            {
                var pos = new Vector3(i,0,j);
                var grid = Instantiate(gridButtonPrefab, pos, Quaternion.Euler(90,180,0), bm.gridGroups.transform);
                grid.bridgesOnly = true;
                bm.AddGrid(grid);
            }
        }
    }

    void Start()
    {
        if(!Application.isEditor)
            return;

        if(!isFairfrozen){
            return;
        }
        Destroy(bm.gridGroups.GetComponent<ShowIfExtraBuildSpace>());
        bm.DeleteAllWorldDecksLocally();

        // A non-bridge deck at the origin is deleted and replaced with a bridge. An existing
        // bridge is kept, and an empty origin gets a new one.
        if(bm.getDeckAtPos(Vector3.zero)!=null){
            if(bm.getDeckAtPos(Vector3.zero).buildingScript.buildingType != BuildingType.Bridge){
                bm.ForcefullyDeleteBuilding(bm.getDeckAtPos(Vector3.zero).buildingScript, false);
                bm.Build(BuildingType.Bridge, Vector3.zero, 0,0);
            }
        }else{
            bm.Build(BuildingType.Bridge, Vector3.zero, 0,0);

        }

        // Invoke runs the method by name after 0.1 seconds instead of hiding the objects
        // immediately.
        Invoke("HideHavendockObjs", 0.1f);
        Toolbox.instance.selectObjectScript.wireframeBoxes.transform.SetParent(null); //outlines
        // Detaching moves the water to the scene root before it is placed at y = -3.
        highQualityWater.transform.SetParent(null);
        highQualityWater.transform.position = new Vector3(0,-3,0);
    }

    [NaughtyAttributes.Button]
    void HideHavendockObjs()
    {
        foreach (var item in objsToDeactivate)
        {
            item.SetActive(false);
        }
    }
}
