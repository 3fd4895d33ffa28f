/*
 * Grid cell that moves the placement ghost onto itself on hover. On press, it either moves the
 * selected building here when TDBuildingManager is in move mode or tries to build the selected
 * building.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class TDGridButton : MonoBehaviour,
    IPointerEnterHandler, IPointerDownHandler, IPointerExitHandler
{
    public TDBuilding building;

    public void OnPointerEnter(PointerEventData eventData)
    {
        if(TDBuildingManager.instance.ghost != null)
        {
            TDBuildingManager.instance.ghost.transform.position = transform.position;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // isMoving is raised by TDInfoPanel.ClickedMoveBtn, so a press after the move key
        // relocates instead of building.
        if (TDBuildingManager.instance.isMoving)
        {
            TDBuildingManager.instance.MoveBuilding(TDBuildingManager.instance.selectedBuilding, transform.position);
        }
        else
        {
            TDBuildingManager.instance.TryToBuildSelectedBuilding();
        }
    }
}
