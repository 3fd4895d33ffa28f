using UnityEngine;

/// <summary>
/// The ascension animation scene; perk icons fly to its screen centre.
/// </summary>
public class AscendAnimationScene : MonoBehaviour
{
	public static AscendAnimationScene instance;
	public Transform screenCenterPosition;

	void Awake()
	{
		instance = this;
	}
}
