/*
 * Restricts the slot under this object to the listed building types and keeps this object
 * clickable only while that slot is empty, by switching its layer whenever the slot's building
 * changes.
 */
using System.Collections.Generic;
using UnityEngine;
using RoboRyanTron.SearchableEnum;

public class SetGridToBuildingTypeOnly : MonoBehaviour
{
    [SearchableEnum]
    public BuildingType[] types;

    private GridButton gb;

    private int clickableObjectLayer;

    private void Start()
    {
        clickableObjectLayer = gameObject.layer;
        gb = BuildingManager.instance.getGridAtPosition(transform.position);
        // Replaces any list the slot already had with a copy of these types.
        gb.buildingTypesAllowed = new List<BuildingType>(types);
        gb.onSetBuilding = (GridButton.OnSetBuilding)System.Delegate.Combine(gb.onSetBuilding, new GridButton.OnSetBuilding(MakeThisPatchSelectableOnlyIfThereIsNoBuildingBuiltHere));
        MakeThisPatchSelectableOnlyIfThereIsNoBuildingBuiltHere();
    }
    private void MakeThisPatchSelectableOnlyIfThereIsNoBuildingBuiltHere()
    {
        if (gb.hasBuilding)
        {
            // An occupied slot moves this object to the Default layer; an empty slot restores the
            // layer it started on.
            gameObject.layer = LayerMask.NameToLayer("Default");
        }
        else
        {
            gameObject.layer = clickableObjectLayer;
        }
    }

    private void OnDestroy()
    {
        if (gameObject.scene.isLoaded)
        {
            // Unsubscribes only while the scene is still loaded. Removing a freshly created
            // delegate works because delegates compare equal by target and method.
            gb.onSetBuilding = (GridButton.OnSetBuilding)System.Delegate.Remove(gb.onSetBuilding, new GridButton.OnSetBuilding(MakeThisPatchSelectableOnlyIfThereIsNoBuildingBuiltHere));
        }
    }
}
