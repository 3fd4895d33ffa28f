/*
 * Sets up a build sandbox: the active inventory gets large stocks of planks, scrap and nails, and
 * a floor is placed at the origin when nothing is saved. A player who drops below height 0.5 is
 * teleported back to the origin.
 */
using UnityEngine;

public class BoathouseBuilder : MonoBehaviour
{
    void Awake()
    {

    }

    void Start()
    {
        Inventory.instance.AddItem(ItemType.PlanksHeap, 10000, true);
        Inventory.instance.AddItem(ItemType.Scrap, 1000, true);
        Inventory.instance.AddItem(ItemType.NailsHeap, 1000, true);
        if (Game.current.furnitureList.Count == 0)
            PlaceObjects.instance.Build((int)PropID.BoatHouseFloor, Vector3.zero, 0);
    }

    void Update()
    {
        if (LocalPlayer.instance.transform.position.y < 0.5f)
            LocalPlayer.instance.GetComponent<PlayerScript>().Teleport(Vector3.zero);
    }
}
