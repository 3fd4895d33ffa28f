/*
 * Raises a single product mesh as a distiller's stock grows and recolours its pots after an
 * upgrade. Update acts only when the resource count differs from the last one it saw. Start turns
 * Update off for ghosts and subscribes the recolour to upgrades only for real buildings.
 */
using UnityEngine;

public class Distiller : MonoBehaviour {

    public BuildingScript bs;
    public GameObject[] activatableObj;
    public MeshRenderer[] pots;
    public Material brownBlinn;

    /// <summary>
    /// Starts at -1, so the first Update sees a change and positions the mesh.
    /// </summary>
    int prevCurrResources = -1;

    void Start () {
        this.enabled = !bs.isGhost;
        if (!bs.isGhost) {
            bs.onUpgraded += UpdatePotMaterial;
        }
        UpdatePotMaterial();
    }

    void Update () {
        if (prevCurrResources != bs.currResource) {
            prevCurrResources = bs.currResource;

            // The mesh hides at zero stock and otherwise rises in steps, with only its height
            // changed. A count of 1 or less sits at 0.5, 2 at 0.53, 3 at 0.57, 4 at 0.61 and 5 or
            // more at 0.65.
            activatableObj[0].SetActive(bs.currResource > 0);
            if (bs.currResource >= 5) {
                activatableObj[0].transform.localPosition = new Vector3(activatableObj[0].transform.localPosition.x, 0.65f, activatableObj[0].transform.localPosition.z);
            }
            else if (bs.currResource >= 4) {
                activatableObj[0].transform.localPosition = new Vector3(activatableObj[0].transform.localPosition.x, 0.61f, activatableObj[0].transform.localPosition.z);
            }
            else if (bs.currResource >= 3) {
                activatableObj[0].transform.localPosition = new Vector3(activatableObj[0].transform.localPosition.x, 0.57f, activatableObj[0].transform.localPosition.z);
            }
            else if (bs.currResource >= 2) {
                activatableObj[0].transform.localPosition = new Vector3(activatableObj[0].transform.localPosition.x, 0.53f, activatableObj[0].transform.localPosition.z);
            }
            else {
                activatableObj[0].transform.localPosition = new Vector3(activatableObj[0].transform.localPosition.x, 0.5f, activatableObj[0].transform.localPosition.z);
            }
        }
    }

    /// <summary>
    /// Sets brownBlinn only once level2 is above zero, and never switches the pots back.
    /// </summary>
    void UpdatePotMaterial () {
        foreach (MeshRenderer pot in pots) {
            if (bs.level2 > 0) {
                pot.material = brownBlinn;
            }
        }
    }

    void OnDestroy () {
        if (gameObject.scene.isLoaded) {
            if (!bs.isGhost) { // unsubscribe to static event
                Toolbox.instance.researchManager.onResearchComplete -= UpdatePotMaterial;
            }
        }
    }
}
