/*
 * Turns pointer clicks on an info panel item slot into actions on the building that panel holds.
 * The slot's flags pick the action. A left click inserts fuel or consumables, or inserts into a
 * storage building's output, or takes output out. A right click takes out fuel, output, an animal
 * or an input. Awake derives the slot index from the object's name, and that index selects which
 * resource entry is affected.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ClickableItemSlot : MonoBehaviour, IPointerClickHandler
{
    public bool allowClicks = true;
    public bool canTakeOutputs = true;
    public bool canTakeInputs = true;
    public bool isInput;
    public bool isOutput;
    public bool isFuel;
    public bool isBot;
    public Button button { get; private set; }

    int index;

    void Awake()
    {
        this.index = Toolbox.getIndex(this.name);
        this.button = GetComponent<Button>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!allowClicks)
        {
            return;
        }

        // Checked before the button type, so for such an input slot both mouse buttons only show a
        // message.
        if (this.isInput && !this.canTakeInputs)
        {
            MessageScript.instance.DisplayMessageWithKey("Cannot insert/take out directly", "", "", 2f);
            return;
        }

        if (eventData.button == PointerEventData.InputButton.Left)
        {
            if (this.isFuel)
            {
                Toolbox.instance.infoPanel.TryToInsertFuel(Toolbox.instance.infoPanel.building);
            }
            else if (isOutput)
            {
                BuildingScript building = Toolbox.instance.infoPanel.building;

                // Holding either Shift key is passed as the flag for output removal.
                bool isKeyHeldDown = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);


                // For storage buildings, a left click on an output slot inserts into that slot
                // instead of removing from it.
                if (building.data.isStorage)
                {
                    Toolbox.instance.infoPanel.building.TryToInsertOutputResources(this.index);
                }
                else
                {
                    building.TryToRemoveOutputResource(this.index, isKeyHeldDown);
                }

            }
            else if (!this.isBot)
            {
                // Reached only for slots that are not bots; a left click on a bot slot does
                // nothing in this method.
                Toolbox.instance.infoPanel.tryToInsertConsumablesIntoBuilding(this.index, Toolbox.instance.infoPanel.building);
            }
        }
        else if (eventData.button == PointerEventData.InputButton.Right)
        {
            if (this.isFuel)
            {
                // Removal needs more than one unit. With currFuel at 1, the last unit counts as in
                // use and only a message appears.
                if (Toolbox.instance.infoPanel.building.currFuel > 1)
                {
                    Toolbox.instance.infoPanel.building.TryToDecreaseFuel();
                }
                else
                {
                    ObjectPool.createTextWithKey("Cannot remove as it is being used");
                }
            }
            else if (isOutput)
            {
                Toolbox.instance.infoPanel.building.TryToRemoveOutputResource(this.index, Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift));
            }
            else if (this.isBot)
            {
                // A right click on a bot slot removes an animal from the building.
                Toolbox.instance.infoPanel.building.RemoveAnimal(false);
            }
            else
            {
                Toolbox.instance.infoPanel.building.TryToRemoveInputResource(index, false);
            }

        }
    }
}
