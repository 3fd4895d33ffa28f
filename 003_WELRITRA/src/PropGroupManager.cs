using UnityEngine;

// Enables island only when the player is near
public class PropGroupManager : Singleton<PropGroupManager>
{
	PropGroup[] propGroups;
	public PropGroup mainBasePropGroup;

	void Start()
	{
		propGroups = GetComponentsInChildren<PropGroup>(true);

		if(Scenes.isGameScene)
		{
			// Outside a game scene the manager stays active regardless of these flags.
			gameObject.SetActive(Main.instance.gameData.hasHouseBuildingSystem || Main.instance.gameData.IsSteamExperimental);
		}
	}

    /// <summary>
    /// Runs every frame over every group, so the main base follows boathouse mode and the other
    /// islands follow player distance.
    /// </summary>
    void Update()
    {
		for (int i = 0; i < propGroups.Length; i++)
        {	
			// Keep base propGroup active only when placing objects
			if(propGroups[i] == mainBasePropGroup)
			{
				propGroups[i].gameObject.SetActive(CafeCanvas.instance.isInBoathouseMode);
				continue;
			}
			
			// Hide islands if player is far away
			if(CheckIfNearby(LocalPlayer.instance.transform.position, propGroups[i].transform.position, distThreshold))
			{
				propGroups[i].gameObject.SetActive(true);
			}
			else
			{
				propGroups[i].gameObject.SetActive(false);
			}
        }
    }

	public float distThreshold = 20;

	/// <summary>
	/// Compares squared lengths to skip a square root; with a threshold of 20, a squared distance
	/// of 399 is nearby and 400 is not.
	/// </summary>
	public bool CheckIfNearby(Vector3 pos1, Vector3 pos2, float distThreshold)
	{
		float diffMagnitudeSqr = (pos1 - pos2).sqrMagnitude;
		return diffMagnitudeSqr < (distThreshold * distThreshold);
	}
}
