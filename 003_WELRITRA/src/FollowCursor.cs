using UnityEngine;

/// <summary>
/// The white dot that follows the mouse on the main menu.
/// </summary>
public class FollowCursor : MonoBehaviour
{
	public static FollowCursor instance;

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		transform.position = Input.mousePosition;
	}
}
