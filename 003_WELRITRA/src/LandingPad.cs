/*
 * Switches a landing pad between visual variants. SetVisualObject wraps an out-of-range index and
 * then activates exactly one object, recording which one is shown.
 */
using UnityEngine;
using UnityEngine.Events;

public class LandingPad : MonoBehaviour
{
    public BuildingScript bs;
    public int id;
    public GameObject[] visualObjects;
    public Sprite[] landingPadSprites;
    public int currentlySelectedVisualObject { get; private set; }

    private void Reset()
    {
        bs = GetComponent<BuildingScript>();
    }

    public void SetVisualObject(int meshArrayIndex)
    {
        // Any index past the end becomes 0, and any negative index becomes the last one. With 3
        // objects, 3 becomes 0 and -1 becomes 2.
        if (meshArrayIndex >= visualObjects.Length)
        {
            meshArrayIndex = 0;
        } else if (meshArrayIndex < 0)
        {
            meshArrayIndex = visualObjects.Length - 1;
        }
        currentlySelectedVisualObject = meshArrayIndex;

        for (int i = 0; i < visualObjects.Length; i++)
            visualObjects[i].gameObject.SetActive(i == meshArrayIndex);
    }
}
