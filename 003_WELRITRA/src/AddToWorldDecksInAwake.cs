/*
 * Registers the attached deck with the building manager when the object wakes, then fixes up the
 * fences around it. It stops without doing anything if there is no building manager or the game is
 * in Fairfrozen mode. Otherwise it adds the deck to the world deck list and to the building list
 * cache. It looks up the grid buttons one unit away on each side and removes this deck's fence on
 * any side whose grid does not require a deck. It can bind the grid under the deck to it, and
 * finally has each neighbouring grid's deck recalculate its own fences.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(Deck))]
public class AddToWorldDecksInAwake : MonoBehaviour
{
    public Deck deck;
    public bool deleteFencesNextToDeckGrids;
    [Tooltip("Tick this if there is a GridButton below it and it will run gridButton.SetDeck(this). Usually ticked for visible decks to allow building on top of them.")]
    public bool assignGridBtn;

    private void Reset()
    {
        // Reset runs in the editor when the component is added. RequireComponent guarantees a Deck
        // exists on the same object for this lookup.
        deck = GetComponent<Deck>();
    }

    private void Awake()
    {
        if (BuildingManager.instance == null)
        {
            Debug.LogError("BuildingManager.instance is null. Are you in a test scene?");
            return;
        }
        // Returning here also skips the fence removal below, so Fairfrozen decks keep all four
        // fences.
        if (Game.current.isFairfrozen)
        {
            Debug.Log("In Fairfrozen mode, will not add to world decks");
            return;
        }

        BuildingManager.instance.worldDecks.Add(deck);
		BuildingManager.instance.buildingListCache.AddDeck(deck);

        // The probes use the deck's own local axes, so a rotated deck checks the grids along its
        // rotated sides rather than along the world axes.
        GridButton gridBtnRight = BuildingManager.instance.getGridAtPosition(transform.position + transform.right);
        GridButton gridBtnLeft = BuildingManager.instance.getGridAtPosition(transform.position - transform.right);
        GridButton gridBtnTop = BuildingManager.instance.getGridAtPosition(transform.position + transform.forward);
        GridButton gridBtnBottom = BuildingManager.instance.getGridAtPosition(transform.position - transform.forward);

        // The Unity object-to-bool check is false for a missing or destroyed grid button, so a
        // side with no neighbour grid keeps its fence.
        if(gridBtnRight && !gridBtnRight.requiresDeck)
        {
            Destroy(deck.rightFence);
        }
        if (gridBtnLeft && !gridBtnLeft.requiresDeck)
        {
            Destroy(deck.leftFence);
        }
        if (gridBtnTop && !gridBtnTop.requiresDeck)
        {
            Destroy(deck.topFence);
        }
        if (gridBtnBottom && !gridBtnBottom.requiresDeck)
        {
            Destroy(deck.btmFence);
        }

        // The grid at the deck's own position is used without a null check, so ticking
        // assignGridBtn requires a grid button to exist exactly under the deck.
        if (assignGridBtn)
        {
            BuildingManager.instance.getGridAtPosition(transform.position).SetDeck(deck);
        }

        // Only neighbours that already hold a deck are refreshed, so their fences facing this new
        // deck can be updated as well.
        if (gridBtnRight && gridBtnRight.hasDeck)
        {
            gridBtnRight.deck.recalculateFences(true);
        }
        if (gridBtnLeft && gridBtnLeft.hasDeck)
        {
            gridBtnLeft.deck.recalculateFences(true);
        }
        if (gridBtnTop && gridBtnTop.hasDeck)
        {
            gridBtnTop.deck.recalculateFences(true);
        }
        if (gridBtnBottom && gridBtnBottom.hasDeck)
        {
            gridBtnBottom.deck.recalculateFences(true);
        }
    }
}
