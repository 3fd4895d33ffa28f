using System.Collections;
using System.Collections.Generic;
using Unity.AI.Navigation;
using UnityEngine;

/// <summary>
/// Owns one island's props and keeps its NavMeshSurface baked; registers itself with placeObjects
/// each time it is enabled.
/// </summary>
public class PropGroup : MonoBehaviour
{
	public bool bakeNavMeshSurfaceOnStart = true;
	public bool rebakeNavMeshSurfaceWhenBuilding = true;

	public PlaceObjects placeObjects;
	public SaveLoadProps saveLoadProps;
	NavMeshSurface navMeshSurface;

	void Reset()
	{
		placeObjects = FindObjectOfType<PlaceObjects>();
	}

	void Awake()
	{
		// We need to do this because for base we want the parent navSurface, not the child.
		// This is because the child includes the island terrain, we don't want that to be bake behind the main island.
		// So for base we are intentionally using the parent.
		if(saveLoadProps.propGroupId == 3)
		{
			navMeshSurface = GetComponentInParent<NavMeshSurface>();
			return;	
		}
		
		navMeshSurface = GetComponentInChildren<NavMeshSurface>();
	}

	void Start()
	{
		if(bakeNavMeshSurfaceOnStart)
		{
			BuildNavMesh();
		}		
	}

	void OnEnable()
	{
		if(rebakeNavMeshSurfaceWhenBuilding)
		{
			placeObjects.onBuildObject += JustBuiltOrDeletedProp;
			placeObjects.onDeleteObject += JustBuiltOrDeletedProp;
			placeObjects.onRotateObject += JustBuiltOrDeletedProp;
		}
		// Called on every enable, so the most recently enabled group becomes the one placeObjects
		// works with.
		placeObjects.SetPropGroup(this);
	}

	void OnDisable()
	{
		if(rebakeNavMeshSurfaceWhenBuilding)
		{
			placeObjects.onBuildObject -= JustBuiltOrDeletedProp;
			placeObjects.onDeleteObject -= JustBuiltOrDeletedProp;
			placeObjects.onRotateObject -= JustBuiltOrDeletedProp;
		}
	}

	void JustBuiltOrDeletedProp(PlaceableObject po)
	{
		// Only props flagged rebakeAfterBuild trigger a bake, so decorative placements avoid the
		// cost of a full rebuild.
		if(po.rebakeAfterBuild)
		{
			StartCoroutine(BuildNavMeshAfterOneFrameCR());
		}
	}

	/// <summary>
	/// Deferred by one frame so the bake runs after the build, delete or rotate handlers of that
	/// frame have finished.
	/// </summary>
	IEnumerator BuildNavMeshAfterOneFrameCR()
	{
		yield return null; // Wait until isActive is false on newly built objects so they would be excluded during the rebake
		BuildNavMesh();
	}

	[NaughtyAttributes.Button]
	void BuildNavMesh()
	{
		navMeshSurface.BuildNavMesh();
	}
}
