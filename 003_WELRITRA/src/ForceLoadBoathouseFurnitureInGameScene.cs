/*
 * Loads the saved furniture of a given prop group into the current scene as fixed scenery. Start
 * briefly points PlaceObjects at that group with snapping off and loads its props. It then marks
 * each prop unselectable, moves it under this object and restores the previous group.
 */
using System.Collections;
using UnityEngine;

public class ForceLoadBoathouseFurnitureInGameScene : MonoBehaviour {
    public PropGroup propGroup;

    void Start() {
        PropGroup prevPropGroup = PlaceObjects.instance.propGroup;
        bool prevSnapObjects = PlaceObjects.instance.snapObjects;

        PlaceObjects.instance.snapObjects = false;

        PlaceObjects.instance.SetPropGroup(propGroup);
        propGroup.saveLoadProps.TryToLoadProps();

        PlaceableObject[] placeableObjects = propGroup.GetComponentsInChildren<PlaceableObject>();
        foreach (PlaceableObject placeableObject in placeableObjects) {
            placeableObject.isUnselectable = true;
            placeableObject.transform.SetParent(transform);
        }

        PlaceObjects.instance.SetPropGroup(prevPropGroup);

        StartCoroutine(RevertSnapCR(prevSnapObjects));
    }

    IEnumerator RevertSnapCR(bool defaultSnapObjects) {
        // Snapping is restored only after the current frame ends, so anything else running this
        // frame still sees it off.
        yield return new WaitForEndOfFrame();

        PlaceObjects.instance.snapObjects = defaultSnapObjects;
    }
}
