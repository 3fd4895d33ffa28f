/*
 * Enabled only for buildings whose powerProduction is negative. Each frame, it shows the low-power
 * objects exactly while the state is No_Power.
 */
using UnityEngine;

public class LowPowerAnimator : MonoBehaviour
{
	public BuildingScript bs;
	public GameObject[] lowPowerObjs;
	
	void Start()
    {
		// Overwrites any inspector value with the component on this same object.
		bs = GetComponent<BuildingScript>();
		if (bs)
		{
			enabled = bs.data.powerProduction < 0;
		} else
		{
			enabled = false;
		}
    }

    void Update()
    {
        foreach (var lowPowerObj in lowPowerObjs)
		{
			lowPowerObj.SetActive(bs.state == BuildingScript.BuildingState.No_Power);
		}
    }
}
