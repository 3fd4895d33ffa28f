/*
 * Applies a palette colour to this building at start through the first ColorPalette found in the
 * scene.
 */
using UnityEngine;

public class SetGroundLightColorEditor : MonoBehaviour
{
    [Tooltip("If set to -1, it will be randomized")]
    public int colorIndex = 0;
    BuildingScript bs;

    private void Reset()
    {
    }

    void Start()
    {
        if (colorIndex == -1)
        {
            // Picks one of the indices 0 to 5.
            colorIndex = Random.Range(0, 6);
        }

        bs = GetComponent<BuildingScript>();
        FindObjectOfType<ColorPalette>().SetColor(bs, colorIndex);
    }
}
