/*
 * Marks a drink spot as taken or free and shows its objects only while it is taken. Awake applies
 * the serialized starting value.
 */
using UnityEngine;

public class DrinkHere : MonoBehaviour {

    public bool isOccupied;
    public GameObject[] objsToActivate;
    
    private void Awake () {
        Occupy(isOccupied);
    }

    public void Occupy (bool _isOccupied) {
        isOccupied = _isOccupied;
        foreach (GameObject obj in objsToActivate) {
            obj.SetActive(isOccupied);
        }
    }
}
