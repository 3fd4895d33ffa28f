/*
 * Animates a pump's stored resources. Each frame it shows each resource object once stock reaches
 * its required amount, and moves, and optionally scales, the first one by how full the building
 * is. Ghosts and cinematic scenes disable the component, and reaching max level hides the
 * disableOnLastLevel objects.
 */
using UnityEngine;
using NaughtyAttributes;

public class Pump : MonoBehaviour
{
    public BuildingScript bs;
    public GameObject[] activatableResources;
    public int[] requiredResources;
    public float lowestLocalY;
    public float highestLocalY;

    [ShowIf("scaleDisc")]
    public float lowestScale=1;
    [ShowIf("scaleDisc")]
    public float highestScale=1;

    public bool scaleDisc;
    public GameObject[] disableOnLastLevel;
    private void Reset()
    {
        bs = GetComponent<BuildingScript>();
    }

    void Start()
    {
        enabled = !bs.isGhost && !Scenes.isBuildPlayerBaseOrRocketCinematic;

        if (!bs.isGhost)
        {
            bs.onUpgraded += DeactivatePipeAndBucket;
        }
    }

    private void DeactivatePipeAndBucket()
    {
        if (bs.level == bs.data.maxLevel)
        {
            foreach (GameObject g in disableOnLastLevel)
            {
                g.SetActive(false);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        int i = 0;
        foreach (GameObject g in activatableResources)
        {
            // activatableResources, requiredResources and bs.currResources are read at the same
            // index, so the other two need at least as many entries as activatableResources.
            g.SetActive(bs.currResources[i] >= requiredResources[i]);
            i++;
        }

        if (bs.resourceMax > 0)
        {
            // The fill fraction drives the height, e.g. 30 of 120 gives 0.25, a quarter of the way
            // from lowest to highest. The resourceMax check avoids dividing by zero.
            float newY = Mathf.Lerp(lowestLocalY, highestLocalY, ((float)bs.currResource / (float)bs.resourceMax));
            activatableResources[0].transform.localPosition = new Vector3(activatableResources[0].transform.localPosition.x, newY, activatableResources[0].transform.localPosition.z);

            if (scaleDisc)
            {
                float newScale = Mathf.Lerp(lowestScale, highestScale, ((float)bs.currResource / (float)bs.resourceMax));
                activatableResources[0].transform.localScale = new Vector3(newScale, newScale, newScale);
            }
        }
    }

    private void OnDestroy()
    {
        bs.onUpgraded -= DeactivatePipeAndBucket;
    }
}
