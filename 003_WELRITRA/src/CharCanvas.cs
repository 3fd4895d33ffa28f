/*
 * Shows this canvas only while the player is off the boat and this entity is on the same
 * land-or-water side as the player's character.
 */
using UnityEngine;

public class CharCanvas : MonoBehaviour
{
	private void Reset()
	{
		this.entity = base.GetComponentInParent<Entity>();
	}

	public void UpdateVisibility()
	{
		if (this.entity == null)
		{
			this.entity = base.GetComponentInParent<Entity>();
		}
		base.gameObject.SetActive(!PlayerBoat.instance.isRidingBoat && this.entity.isOnLand == Toolbox.instance.player.character.isOnLand);
	}

	public Entity entity;
}
