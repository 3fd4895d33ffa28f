/*
 * Builds one category's prop buttons at start. It takes every placeable prefab of this group's
 * category and sorts them by English display name. It then instantiates one button per prefab
 * under content and caches the buttons so that keyboard selection can index them.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class PropButtonGroup : MonoBehaviour
{
	public FurnitureCategory furnitureCategory;
	public Transform content;
	public GameObject prefab;
	
	[HideInInspector]
	public PropButton[] propButtons = new PropButton[0];

	void Start()
	{
		List<PlaceableObject> filteredPlaceableObjects = new List<PlaceableObject>();
		for(int i = 0; i < PlaceObjects.instance.prefabs.Length; i++)
		{
			if(PlaceObjects.instance.prefabs[i].category == furnitureCategory)
			{
				filteredPlaceableObjects.Add(PlaceObjects.instance.prefabs[i]);
			}
		}
		filteredPlaceableObjects = System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderBy(filteredPlaceableObjects, (c) => c.displayNameEnglish));

		for(int j = 0; j < filteredPlaceableObjects.Count; j++)
		{
			GameObject g = Instantiate(prefab, content);
			PropButton propButton = g.GetComponent<PropButton>();
			propButton.SetPrefab(filteredPlaceableObjects[j], j);
			g.name = "PropButton-" + filteredPlaceableObjects[j].name + " (" + j + ")";
		}

		// Until Start runs, this stays the empty array set at declaration.
		propButtons = GetComponentsInChildren<PropButton>();
	}
}
