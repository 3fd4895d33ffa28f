/*
 * Registers this debris with the boathouse fishing minigame while it exists, and hides its child
 * outline each time it is enabled, so the outline starts hidden.
 */
using UnityEngine;
using cakeslice;

public class ClickableDebris : MonoBehaviour
{
    public TrashType trashType;
    public Outline outline { get; private set; }

    protected virtual void Awake() {
        if (Scenes.isBoathouseScene) {
            Boathouse.instance.rogueBoat.fishingMinigame.fishObjects.Add(gameObject);
        }
    }

    protected virtual void OnEnable() {
        // The outline is looked up once and then reused on later enables.
        if (outline == null) outline = GetComponentInChildren<Outline>();
        outline.enabled = false;
    }

    private void OnDestroy() {
        // Matches the Awake registration so the minigame's list drops destroyed debris.
        if (Scenes.isBoathouseScene) {
            Boathouse.instance.rogueBoat.fishingMinigame.fishObjects.Remove(gameObject);
        }
    }
}
