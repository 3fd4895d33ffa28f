/*
 * Base UI manager that registers itself as baseInstance and spawns pooled FlyToInventory effects
 * under its own transform. One variant starts at the mouse position; the other starts at the
 * screen point of a world position and flies toward the rogue boat's inventory slot for that item
 * type. Each spawn increments Game.current.timesObjectFlown.
 */
using UnityEngine;

public class UIManagerBase : MonoBehaviour
{
	public static UIManagerBase baseInstance;
	public Canvas canvas;

	public virtual void Awake()
	{
		baseInstance = this;
	}

	public FlyToInventory CreateFlyToInventoryObject(ItemType itemType, bool forceShow = false)
	{
		var ftInvComponent = ObjectPool.createObject("FlyToInventory", this.transform, Input.mousePosition).GetComponent<FlyToInventory>();
		ftInvComponent.Initialize(itemType, 3500);
		// Scale is reset to one after the pooled object is placed under this transform.
		ftInvComponent.transform.localScale = Vector3.one;
		Game.current.timesObjectFlown += 1;
		return ftInvComponent;
	}

	public FlyToInventory CreateFlyToBoathouseInventoryObject(ItemType itemType, Vector3 sourceWorldPosition)
	{
		return CreateFlyToInventoryObject(itemType, sourceWorldPosition, Boathouse.instance.rogueBoat.inventory.GetItemSlotWorldPosition(itemType));
	}

	FlyToInventory CreateFlyToInventoryObject(ItemType itemType, Vector3 sourceWorldPosition, Vector3 destinationWorldPosition)
	{
		// The world source is converted with Camera.main into a screen point, the same space as
		// the mouse-based spawn.
		var ftInvComponent = ObjectPool.createObject("FlyToInventory", this.transform, Camera.main.WorldToScreenPoint(sourceWorldPosition)).GetComponent<FlyToInventory>();
		ftInvComponent.Initialize(itemType, 2500, destinationWorldPosition);
		ftInvComponent.transform.localScale = Vector3.one;
		Game.current.timesObjectFlown += 1;
		return ftInvComponent;
	}
}
