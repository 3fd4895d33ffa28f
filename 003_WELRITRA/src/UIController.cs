/*
 * Switches the UI between building mode and boathouse mode, where objects are placed. Awake
 * registers this object and hands its inspector references to the CafeManager, CafeCanvas and
 * PlaceObjects singletons. Selecting a placeable object forces boathouse mode on, except in the
 * game scene for prop group 3. Show exits building mode, hides the building tabs and turns on the
 * cafe UI. Hide cancels placement and brings the tabs back.
 */
using NaughtyAttributes;
using UnityEngine;

public class UIController : MonoBehaviour
{
    public static UIController instance;

    public bool toggleCanvasInstead = true;

    public BuildingButtons tabButtons;
    public UIManager uiManager;
    public CafeCanvas cafeCanvas;
    public CafeManager cafeManager;
    public PlaceObjects placeObjects;

    public bool isInBoathouseMode => cafeCanvas.isInBoathouseMode;

    private void Reset()
    {
        uiManager = FindObjectOfType<UIManager>();
        cafeCanvas = FindObjectOfType<CafeCanvas>();
        cafeManager = FindObjectOfType<CafeManager>();
    }

    private void Awake()
    {
        instance = this;
        // These singletons are set in Awake so that other scripts can use them from their Start
        // methods.
        CafeManager.instance = cafeManager;
        CafeCanvas.instance = cafeCanvas;
        PlaceObjects.instance = placeObjects;
    }
    private void Start()
    {
        placeObjects.onSelectObject += (po) =>
        {
            // Outside the game scene, any selection opens the boathouse; inside it, only groups
            // other than 3 do.
            if (!Scenes.isGameScene || po.propGroup.saveLoadProps.propGroupId != 3)
                ShowBoathouseCanvas(true);
        };
    }

    [Button]
    public void ToggleBoathouseCanvas()
    {
        if (isInBoathouseMode)
        {
            HideBoathouseCanvas();
        }
        else
        {
            ShowBoathouseCanvas();
        }
    }

    public void ShowBoathouseCanvas(bool forceShow = false)
    {
        // Without any house floor deck, a normal request shows popup 56 and then opens guidebook
        // page 11. Passing forceShow skips this check.
        if (BuildingManager.instance.GetDeckCount(BuildingType.House_Floor) == 0 && !forceShow)
        {
            PopupBox.instance.OpenPopup(56, null, () =>
            {
                Toolbox.instance.guidebook.Display(11); // Boathouse
            });
            return;
        }

        BuildingManager.instance.ExitBuildingMode();
        tabButtons.gameObject.SetActive(false);
        tabButtons.buildingButtonsGroup.SetActive(false);
        // Disabling only the canvas hides the cafe UI but keeps its GameObject and scripts active.
        if (toggleCanvasInstead)
        {
            cafeCanvas.canvas.enabled = true;
        }
        else
        {
            cafeCanvas.gameObject.SetActive(true);
        }
        placeObjects.gameObject.SetActive(true);
        cafeManager.gameObject.SetActive(true);
    }

    public void HideBoathouseCanvas()
    {
        // PressEscape runs while placeObjects is still active, before it is deactivated below.
        placeObjects.PressEscape();
        tabButtons.gameObject.SetActive(true);
        if (toggleCanvasInstead)
        {
            cafeCanvas.canvas.enabled = false;
        }
        else
        {
            cafeCanvas.gameObject.SetActive(false);
        }
        placeObjects.gameObject.SetActive(false);
    }
}
