/*
 * Persists one prop group's furniture in the Game.current list chosen by propGroupId. Start loads
 * it once, rebuilding each item at its saved level when offline or on the master client. While
 * enabled, every build, delete, rotate or move rebuilds the list from placeable objects whose
 * parentPropGroupId matches. A context-menu command copies the children's transforms as code
 * lines.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

public class SaveLoadProps : MonoBehaviour
{
	public delegate void OnSave();
	public OnSave onSave;

	public PlaceObjects placeObjects;

	[Tooltip("Used to identify a PropGroup. This unique ID is used for saving.")]
	public int propGroupId;
	bool snapFurnitureUponLoad = true;
	/// <summary>
	/// Ids 0, 1, 3 and 2 map to furnitureListBase, furnitureListCabin, furnitureList and
	/// furnitureListAstro. Any other id logs an error, reads as an empty list and drops writes.
	/// </summary>
	List<FurnitureObject> savedObjects
	{
		get
		{
			switch (propGroupId)
			{
				case 0:
					return Game.current.furnitureListBase;
				
				case 1:
					return Game.current.furnitureListCabin;

				case 3:
					return Game.current.furnitureList;

				case 2:
					return Game.current.furnitureListAstro;
			}

			Debug.LogError("game has no handling of furnitureList[" + propGroupId + "]");
			// Callers get a new empty list rather than null for an unknown id.
			return new List<FurnitureObject>();
		}

		set
		{
			switch (propGroupId)
			{
				case 0:
					Game.current.furnitureListBase = value;
				return;

				case 1:
					Game.current.furnitureListCabin = value;
				return;
					
				// Don't save when it's for Astro, otherwise lots of data will be stored in save file
				case 2:
					Game.current.furnitureListAstro = value;
					Debug.Log("furnitureListAstro is nonSerialized in Game.cs. Furniture built on Astro will not be saved!");
				return;
					
				case 3:
					Game.current.furnitureList = value;
				return;

				default:
					return;
			}
		}
	}

	bool hasLoadedProps;

	void Reset()
	{
		placeObjects = FindObjectOfType<PlaceObjects>();
	}

	[ContextMenu("Copy Code to Clipboard")]
	void CopyCode()
	{
		PlaceableObject[] pos = GetComponentsInChildren<PlaceableObject>();
		string result = "";

		foreach(PlaceableObject p in pos)
		{
			// The Y rotation is rounded to whole degrees, so 89.98 becomes 90.
			result += string.Format("savedObjects.Add(new FurnitureObject({0}, {1}f, {2}f, {3}f, {4}));\n", p.type, p.transform.localPosition.x, p.transform.localPosition.y, p.transform.localPosition.z, Mathf.RoundToInt(p.transform.localEulerAngles.y));
		}

		GUIUtility.systemCopyBuffer = result;
		print(result);
	}

	// Start is called before the first frame update
	void Start()
	{
		TryToLoadProps();
	}

	public void TryToLoadProps()
	{
		// This guard means props load at most once per component, however often the method is
		// called.
		if(hasLoadedProps)
		{
			return;
		}

		if(placeObjects.debugLog)
			Debug.Log("[" + propGroupId + "]" + ((savedObjects == null)? "null furnitureList" : savedObjects.Count + " furnitures found."));

		if(savedObjects != null)
		{
			// Non-master clients in an online room build nothing here, yet they still set
			// hasLoadedProps, which lets them save.
			if(PhotonNetwork.OfflineMode || PhotonNetwork.IsMasterClient)
			{
				LoadObjects();
			}

		}

		hasLoadedProps = true;
	}
	
	void OnEnable()
	{
		placeObjects.onBuildObject += SaveObjects;
		placeObjects.onDeleteObject += SaveObjects;
		placeObjects.onRotateObject += SaveObjects;
		placeObjects.onMovedObject += SaveObjects;
	}

	void OnDisable()
	{
		placeObjects.onBuildObject -= SaveObjects;
		placeObjects.onDeleteObject -= SaveObjects;
		placeObjects.onRotateObject -= SaveObjects;
		placeObjects.onMovedObject -= SaveObjects;
	}

	public void SaveObjects(PlaceableObject objJustBuiltRotatedDeletedOrMoved)
	{
		SaveObjects();
	}

	public void SaveObjects()
	{
		if(!hasLoadedProps)
		{
			return;
		}

		// Setting the property writes the new list into Game.current for this group's id.
		savedObjects = new List<FurnitureObject>();
		foreach (PlaceableObject po in PlaceObjects.instance.placeableObjects)
		{
			// Every placeable object is scanned, and the group id check keeps other groups' props
			// out of this list.
			if(po.allowSaving && po.parentPropGroupId == propGroupId)
			{
				FurnitureObject fO = new FurnitureObject(po.type, po.transform.localPosition.x, po.transform.localPosition.y, po.transform.localPosition.z, po.transform.localEulerAngles.y);
				fO.level = po.level;
				savedObjects.Add(fO);
			}
		}

		if(placeObjects.debugLog)
			print("[" + propGroupId + "]" + name + " saved:" + savedObjects.Count + " furniture");
		
		onSave?.Invoke();
	}
	
	void LoadObjects()
	{
		foreach(FurnitureObject f in savedObjects)
		{
			PlaceableObject po = placeObjects.Build(f.type, new Vector3(f.x, f.y, f.z), f.eulerAnglesY);
			
			// The level is reapplied after building so that saved upgrades come back.
			po.Upgrade(f.level);
		}
	}
}
