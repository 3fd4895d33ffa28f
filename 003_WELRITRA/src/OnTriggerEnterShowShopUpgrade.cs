/*
 * Drives one rogue shop stand: it shows a small preview of the upgrade it sells and opens the shop
 * panel while the player stands in its trigger. SetUpgrade stores the upgrade and builds the
 * preview once. The preview is either an item mesh or a scaled-down copy of a placeable prefab
 * stripped to its visuals, and later calls only replace the upgrade.
 */
using UnityEngine;
using NaughtyAttributes;

public class OnTriggerEnterShowShopUpgrade : MonoBehaviour {
    public RogueShop rogueShop;
    public BoathouseUpgrade boathouseUpgrade;
    public GameObject icon3D;
    public MeshFilter itemMesh;
    bool hasCreatedObj;

    void Reset() {
        // Reset runs in the editor when the component is added or reset, filling rogueShop from a
        // parent.
        rogueShop = GetComponentInParent<RogueShop>();
    }

    void Start() {
        int count = 0;
        foreach (Transform child in icon3D.transform) {
            // Only the icon3D child whose index equals the shop type's value is shown.
            child.gameObject.SetActive(count == (int)rogueShop.shopType);
            count++;
        }
    }

    public void SetUpgrade(BoathouseUpgrade boathouseUpgrade) {
        this.boathouseUpgrade = boathouseUpgrade;

        // spawn the item mesh or prop
        if (!hasCreatedObj) {
            if (boathouseUpgrade.isStartingItems) {
                itemMesh.sharedMesh = Inventory.instance.getItemData(boathouseUpgrade.itemType).mesh;
            } else if (boathouseUpgrade.propId != PropID.None) {
                // Prefabs are indexed by the PropID value. The copy is raised 0.02, turned 45
                // degrees and parented under this stand.
                PlaceableObject placeableObject =
                    Instantiate(PlaceObjects.instance.prefabs[(int)boathouseUpgrade.propId], transform.position + new Vector3(0f, 0.02f, 0f), transform.rotation
                    * Quaternion.Euler(0f, 45f, 0f),
                    transform);

                placeableObject.gameObject.layer = 0;
                // Custom-scaled props shrink to 0.12 of their size, others to 0.3.
                placeableObject.transform.localScale *= placeableObject.isCustomScale ? 0.12f : 0.3f;
                placeableObject.DestroyColliders();
                Destroy(placeableObject.bubble.transform.parent.gameObject);
                Destroy(placeableObject.foodMaker);
                Destroy(placeableObject.dragObject);
                Destroy(placeableObject.photonView);
                // The PlaceableObject component itself is removed last, after its references were
                // read; Destroy only takes effect at the end of the frame.
                Destroy(placeableObject);
            }
            hasCreatedObj = true;
        }
    }

    void OnTriggerEnter(Collider other) {
        // show shop UI
        if (other.CompareTag("Player")) {
            Boathouse.instance.uiManager.rogueShopPanel.Open(boathouseUpgrade);
            Boathouse.instance.uiManager.rogueShopPanel.lastTrigger = this;
            icon3D.SetActive(true);
        }
    }

    void OnTriggerExit(Collider other) {
        // hide shop UI
        if (other.CompareTag("Player")) {
            // Closes only if the panel still shows this stand's upgrade, so leaving one stand does
            // not close a panel another stand opened.
            if (Boathouse.instance.uiManager.rogueShopPanel.boathouseUpgrade == boathouseUpgrade) {
                Boathouse.instance.uiManager.rogueShopPanel.Close();
            }
            icon3D.SetActive(false);
        }
    }
}
