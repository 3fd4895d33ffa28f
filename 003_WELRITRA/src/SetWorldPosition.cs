using UnityEngine;

/// <summary>
/// Keeps an object at a fixed world position (plus offset) whatever its parent does.
/// </summary>
public class SetWorldPosition : MonoBehaviour
{
	public Vector3 worldPosition;

	public void UpdatePosition()
	{
		transform.position = worldPosition;
	}
}
