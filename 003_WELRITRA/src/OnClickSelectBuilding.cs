/*
 * Forwards a mouse click on this collider to SelectObjectScript, passing the building's root
 * object.
 */
using UnityEngine;

public class OnClickSelectBuilding : MonoBehaviour
{
    public BuildingScript bs;

	private void Reset()
	{
		bs = GetComponentInParent<BuildingScript>();
	}

	void OnMouseDown()
	{
        Singleton<SelectObjectScript>.instance.ClickOnObject(bs.gameObject);
    }
}
