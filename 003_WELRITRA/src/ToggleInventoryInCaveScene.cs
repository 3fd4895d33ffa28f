using UnityEngine;

public class ToggleInventoryInCaveScene : MonoBehaviour
{
    public Inventory inventory;

    // Start is called before the first frame update
    void Start()
    {
        // The inventory starts closed here and is then toggled only by the configured inventory
        // key.
        inventory.Close();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(SaveLoad.shortcutKeys.inventoryKey))
        {
            inventory.toggle();
        }
    }
}
