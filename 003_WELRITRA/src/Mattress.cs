/*
 * Shows one medicine object per unit of currFuel, and refreshes when the fuel amount changes. For
 * example, a fuel amount of 2 shows indices 0 and 1.
 */
using UnityEngine;

public class Mattress : MonoBehaviour
{
    private BuildingScript bs;
    public GameObject[] medicines;

	private void Start()
	{
		bs = GetComponent<BuildingScript>();
		bs.onFuelAmountChanged += UpdateMeshes;
		UpdateMeshes();
	}

	void UpdateMeshes()
    {
        for (int i = 0; i < medicines.Length; i++)
        {
            medicines[i].gameObject.SetActive(i < bs.currFuel);
        }
    }
}
