/*
 * Shows or hides a building's faerie-light objects according to the game's fairy-lights setting,
 * once on Start and whenever UpdateFaerieLightVisibility is called. In the editor, Reset collects
 * them by name: children and grandchildren whose names contain FaerieLite, plus children of a
 * VisualEntity child. The ones it finds are appended to whatever the array already held.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class FaerieLight : MonoBehaviour {
    public GameObject[] faerieLights;

    private void Reset () {
        List<GameObject> objs = new List<GameObject>(faerieLights);
        foreach (Transform child in transform) {
            if (child.name.Contains("FaerieLite")) objs.Add(child.gameObject);
            foreach (Transform grandchild in child) {
                if (grandchild.name.Contains("FaerieLite")) objs.Add(grandchild.gameObject);
            }
        }

        // third scenario where it's within a <VisualEntity>!
        Transform visentity = transform.Find("VisualEntity");
        if (visentity != null) {
            foreach (Transform child in visentity) {
                if (child.name.Contains("FaerieLite")) objs.Add(child.gameObject);
            }            
        }
        
        faerieLights = objs.ToArray();
    }

    void Start () {
        UpdateFaerieLightVisibility();
    }

    public void UpdateFaerieLightVisibility () {
        foreach (GameObject faerieLight in faerieLights) {
            // With no current game, every light stays hidden.
            faerieLight.SetActive(Game.current != null && Game.current.isFairyLightsOn);
        }
    }
}
