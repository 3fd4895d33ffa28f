/*
 * Loads and saves the cafe's furniture through Game.current. Start builds each saved item through
 * placeObjects, marks the map as loaded, then subscribes to build, delete, rotate and move events.
 * Each event rewrites the whole furniture list from the placeable objects and raises onSave. When
 * CafeManager exists, its materials and food changes are also copied into Game.current.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

public class SaveLoadCafe : MonoBehaviour
{
	public delegate void OnSave();
	public OnSave onSave;

	[Tooltip("optional: snap all furniture in case of floating point errors when the map is furniture is spawned for the first time")]
	public bool snapFurnitureUponLoad = true;

	List<FurnitureObject> savedObjects = new List<FurnitureObject>();
	public static SaveLoadCafe instance;
	public PlaceObjects placeObjects;
	bool hasLoadedMap;

	void Reset()
	{
		placeObjects = FindObjectOfType<PlaceObjects>();
	}

	void Awake()
	{
		instance = this;
	}

	// Start is called before the first frame update
	void Start()
	{
		savedObjects = Game.current.furnitureList;
		Debug.Log((Game.current.furnitureList == null)? "null furnitureList" : Game.current.furnitureList.Count + " furnitures found.");

		if(savedObjects != null)
		{
			LoadObjects();
		}

		// Events are hooked after this point, and the flag also guards SaveObjects against any
		// earlier call.
		hasLoadedMap = true;

		if(CafeManager.instance)
		{
			CafeManager.instance.onMaterialsChanged += () =>
			{
				Game.current.materials = CafeManager.instance.materials;
			};

			CafeManager.instance.onFoodChanged += () =>
			{
				Game.current.food = CafeManager.instance.food;
			};
		}
		else
		{
			Debug.LogWarning("CafeManager is null. Will skip adding listeners to set Game.current.materials & Game.current.food");
		}

		PlaceObjects.instance.onBuildObject += SaveObjects;
		PlaceObjects.instance.onDeleteObject += SaveObjects;
		PlaceObjects.instance.onRotateObject += SaveObjects;
		PlaceObjects.instance.onMovedObject += SaveObjects;
	}

	public void SaveObjects(PlaceableObject objJustBuiltRotatedDeletedOrMoved)
	{
		SaveObjects();
	}

	public void SaveObjects()
	{
		if(!hasLoadedMap)
		{
			return;
		}

		// A fresh list is built each time, so removed objects drop out and objects with
		// allowSaving off are never stored.
		savedObjects = new List<FurnitureObject>();
		foreach (PlaceableObject po in PlaceObjects.instance.placeableObjects)
		{
			if(po.allowSaving)
			{
				// Only the local position and the Y rotation are kept.
				savedObjects.Add(new FurnitureObject(po.type, po.transform.localPosition.x, po.transform.localPosition.y, po.transform.localPosition.z, po.transform.localEulerAngles.y));
			}
		}

		Game.current.furnitureList = savedObjects;

		onSave?.Invoke();
	}

	void LoadObjects()
	{
		foreach(FurnitureObject f in savedObjects)
		{
			placeObjects.Build(f.type, new Vector3(f.x, f.y, f.z), f.eulerAnglesY);
		}
	}
}
