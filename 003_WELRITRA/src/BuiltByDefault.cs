/*
 * Marks a building or deck that is already placed in the scene and holds flags that set how it is
 * treated; the code here only blocks the grid beneath it.
 */
using UnityEngine;

public class BuiltByDefault : MonoBehaviour
{
    [Tooltip("Whether to call Awake.Initialize() and call buildings.Add() or decks.Add() on the building script.\n\nTrue for Lighthouse and Boatyard. False for Rowan's Clothes Line and Rowan's Grill.False for Decks as we want to add them to decks list for runtime RecalculateFences.")]
    public bool skipInitialize = true;
    [Tooltip("If true, the BuildingScript attached is disabled and Update() wont be called on it.")]
    public bool disableUpdate = true;
    [Tooltip("If true, prevents this deck or building from being saved to player's file.")]
    public bool dontSave = true;
    [Tooltip("Only set to false for the spot to build Steel Factory as it can be built on top of. However, skipInitialize MUST be true, or else two buildings will inherit the same grid and cause problems!")]
    public bool permanentlyDeactivateGridButton = true;
    [Tooltip("If true, players are not allowed to change the character assigned to this building")]
    public bool cannotChangeAssignedCharacter = true;

    private void Start()
    {
        // The grid at this position becomes unbuildable only when both flags are true. With
        // skipInitialize false, the grid stays untouched even if the deactivate flag is set.
        if (permanentlyDeactivateGridButton && skipInitialize)
        {
            BuildingManager.instance.SetGridAsUnbuildable(transform.position);
        }
    }
}
