// the class that contains relationships for every core buildingentity, which includes visuals or structures which serve a larger purpose, such as a deck showing walls adjacent to it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// A deck tile that shows a fence on each side where no active deck sits next to it. It picks its
/// stand or long-stand look from the grid cell it was placed on.
/// </summary>
public class Deck : BuildingEntity {

    [Tooltip("True for 4 cow island decks so they do not sink down into the island even though they're on decks.")]
    public bool flatFarmsAreHigh;
    public BuildingScript buildingScript;
    public MeshFilter deckMesh;
    public GameObject topFence;
    public GameObject leftFence;
    public GameObject rightFence;
    public GameObject btmFence;
    public GameObject stand;
    public Mesh deckNoStand;
    public Mesh deckLongStand;

    public float speedMult {
        get {
            if (buildingScript == null) return 1;
            switch (buildingScript.buildingType) {
                default: 
                    return 1;
            }
        }
    }

    /// <summary>
    /// In the editor, fills the references from this object's components and from children with
    /// these exact fence names.
    /// </summary>
    private void Reset () {
        buildingScript = GetComponent<BuildingScript>();
        deckMesh = GetComponentInChildren<MeshFilter>();
        topFence = transform.Find("WoodFenceZ Top").gameObject;
        leftFence = transform.Find("WoodFenceZ Left").gameObject;
        rightFence = transform.Find("WoodFenceZ Right").gameObject;
        btmFence = transform.Find("WoodFenceZ Btm").gameObject;
    }

    /// <summary>
    /// A long stand swaps in the long-stand deck mesh and hides the separate stand. Island 2 or a
    /// no-stand cell hides the stand but keeps the current mesh. Without a building reference
    /// nothing changes.
    /// </summary>
    private void Start () {
        if (buildingScript != null) {
            if (buildingScript.gridButton != null && buildingScript.gridButton.showLongStand) {
                deckMesh.mesh = deckLongStand;
                if (stand) {
                    stand.SetActive(false);
                }
            }
            else if (buildingScript.island == 2 || (buildingScript.gridButton != null && buildingScript.gridButton.noStand)) {
                if (stand) {
                    stand.SetActive(false);
                }
            }
        }
    }

    // find adjacent - make sure fence on opposite side of this new deck is disabled since no longer needed
    public void recalculateFences (bool recalculateAdjacentFences = true) {
        // Looks one unit along this deck's own forward and right axes, so the side each fence
        // covers turns with the deck. A fence shows when no deck is there or the deck there is
        // inactive. For example, a deck directly to the right hides rightFence.
        Deck thisDeckScript = this;
        Deck deckFront = BuildingManager.instance.getDeckAtPos(thisDeckScript.transform.position + thisDeckScript.transform.forward);
        if (thisDeckScript.topFence != null) thisDeckScript.topFence.SetActive(deckFront == null || !deckFront.gameObject.activeInHierarchy);
        Deck deckBehind = BuildingManager.instance.getDeckAtPos(thisDeckScript.transform.position - thisDeckScript.transform.forward);
        if (thisDeckScript.btmFence != null) thisDeckScript.btmFence.SetActive(deckBehind == null || !deckBehind.gameObject.activeInHierarchy);
        Deck deckLeft = BuildingManager.instance.getDeckAtPos(thisDeckScript.transform.position - thisDeckScript.transform.right);
        if (thisDeckScript.leftFence != null) thisDeckScript.leftFence.SetActive(deckLeft == null || !deckLeft.gameObject.activeInHierarchy);
        Deck deckRight = BuildingManager.instance.getDeckAtPos(thisDeckScript.transform.position + thisDeckScript.transform.right);
        if (thisDeckScript.rightFence != null) thisDeckScript.rightFence.SetActive(deckRight == null || !deckRight.gameObject.activeInHierarchy);

        // recalculates all these other decks too
        if (recalculateAdjacentFences) {
            // Neighbours refresh with false, so they update their own fences without calling back
            // into this deck and recursing without end.
            if (deckFront != null) deckFront.recalculateFences(false);
            if (deckBehind != null) deckBehind.recalculateFences(false);
            if (deckLeft != null) deckLeft.recalculateFences(false);
            if (deckRight != null) deckRight.recalculateFences(false);
        }
    }

    /// <summary>
    /// Returns up to four decks in the order front, behind, left, right, each one unit away along
    /// this deck's axes. Unlike recalculateFences, it also includes inactive decks.
    /// </summary>
    public List<Deck> GetListOfAdjacentDecks () {
        List<Deck> decks = new List<Deck>();
        Deck deckFront = BuildingManager.instance.getDeckAtPos(transform.position + transform.forward);
        if (deckFront != null) decks.Add(deckFront);
        Deck deckBehind = BuildingManager.instance.getDeckAtPos(transform.position - transform.forward);
        if (deckBehind != null) decks.Add(deckBehind);
        Deck deckLeft = BuildingManager.instance.getDeckAtPos(transform.position - transform.right);
        if (deckLeft != null) decks.Add(deckLeft);
        Deck deckRight = BuildingManager.instance.getDeckAtPos(transform.position + transform.right);
        if (deckRight != null) decks.Add(deckRight);

        return decks;
    }

}
