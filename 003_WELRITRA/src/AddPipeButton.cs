/*
 * Previews where a pipe would go on the building shown in the info panel. Hovering the button
 * shows the pipe's square and leaving hides it, but only while that building allows a pipe and has
 * none yet.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization;
using UnityEngine.UI;

public class AddPipeButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// True only when the panel has a building, its data allows a pipe and no pipe is installed.
    /// The null check comes first, so an empty panel never reads building data.
    /// </summary>
    private bool selectedBuildingCanHavePipeInstalled => this.infoPanel.building != null &&  this.infoPanel.building.data.canAddPipe && !this.infoPanel.building.hasPipe;

    public InfoPanel infoPanel;
    public PopupScript popupScript;
    public Button button;
    public LocalizedString tooltipReference;

    void Reset()
    {
        this.button = GetComponent<Button>();
        this.popupScript = GetComponent<PopupScript>();
        this.infoPanel = GetComponentInParent<InfoPanel>();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (this.selectedBuildingCanHavePipeInstalled)
        {
            this.infoPanel.building.pipe.ShowSquare();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (this.selectedBuildingCanHavePipeInstalled)
        {
            this.infoPanel.building.pipe.HideSquare();
        }
    }
}
