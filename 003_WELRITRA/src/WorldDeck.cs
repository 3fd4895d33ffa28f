/*
 * Registers its deck in BuildingManager's worldDecks on Awake; the flag prevents adding it twice.
 * Reset finds the deck among its children.
 */
using UnityEngine;


[RequireComponent(typeof(Deck))]
public class WorldDeck : MonoBehaviour {
    public Deck deck;

    [HideInInspector] public bool hasBeenAddedToWorldDecksList;

    void Awake() {
        if(!hasBeenAddedToWorldDecksList) {
            hasBeenAddedToWorldDecksList = true;
            BuildingManager.instance.worldDecks.Add(deck);
        }
    }
    void Reset() {
        deck = GetComponentInChildren<Deck>();
    }
}
