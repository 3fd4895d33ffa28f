/*
 * Rebuilds the attached NavMeshSurface on demand: at Start, one frame after a request, or from an
 * inspector button. onlyUpdateAtStart bakes once and then disables the component. Because
 * updateNavMesh only builds while the component is enabled, that turns every later rebuild request
 * into a no-op. bakeAtStart bakes at Start and keeps the component live for later rebuilds.
 */
using System.Collections;
using System.Collections.Generic;
using NaughtyAttributes;
using Unity.AI.Navigation;
using UnityEngine;

/// <summary>
/// Adding/removing components underneath this script will trigger calling update navmesh manually.
/// This script must be added to anywhere there's a navmesh component and the need to detect changes.
/// </summary>
public class NavMeshManager : MonoBehaviour
{
    /// <summary>
    /// Attached somewhere on this gameobject
    /// </summary>
    public NavMeshSurface surface;

    public bool bakeAtStart = false;
    public bool onlyUpdateAtStart = false;
    private void Reset()
    {
        // Unity calls Reset when the component is added or reset in the editor, filling surface
        // from the same GameObject.
        surface = GetComponent<NavMeshSurface>();
    }

    private void Start()
    {
        if (onlyUpdateAtStart)
        {
            updateNavMesh();
            enabled = false;
            return;
        }

        if (bakeAtStart)
        {
            updateNavMesh();
        }
    }

    public void UpdateNavMeshAfterOneFrame()
    {
        StartCoroutine(BuildNavMeshAfterOneFrameCR());
    }

    private IEnumerator BuildNavMeshAfterOneFrameCR()
    {
        // Waiting one frame lets objects added or destroyed this frame be settled before the
        // surface is rebuilt.
        yield return null;
        updateNavMesh();
    }

    [Button]
    public void updateNavMesh()
    {
        if (enabled)
        {
            surface.BuildNavMesh();
        }
    }


}
