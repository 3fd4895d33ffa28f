/*
 * A teleporter building gives its meshes a material chosen by its island index.
 * RegenerateOffMeshLinks destroys the existing links, then creates one off-mesh link child for
 * each teleporter in BuildingManager's list whose island is not 0. Each link ends at that
 * teleporter's transform and records this teleporter as its start.
 * DeactivateOtherOffMeshLinksExcept leaves only the given link active, and
 * UpdateOffMeshLinkPosition refreshes the endpoints of all links.
 */
using System.Collections.Generic;
using UnityEngine;

public class Teleporter : MonoBehaviour
{
    public float teleportDuration = 2.0f;
    public List<TeleporterOffMeshLink> offMeshLinks = new();
    public BuildingScript bs;
    public Animator animator;
    public TeleporterOffMeshLink oml_prefab;

    public MeshRenderer[] meshes;
    public Material[] materials;

    private void Start()
    {
        foreach(var mesh in meshes)
        {
            // An island index beyond the materials array leaves that mesh's material unchanged.
            if(bs.island < materials.Length)
            {
                mesh.material = materials[bs.island];
            }            
        }
    }

    public void RegenerateOffMeshLinks()
    {
        // The count is taken before the loop and index 0 is removed each time, so every original
        // entry is destroyed while the list shrinks.
        int count = offMeshLinks.Count;
        for (int i = 0; i < count; i++)
        {
            TeleporterOffMeshLink toDestroy = offMeshLinks[0];
            offMeshLinks.RemoveAt(0);
            Destroy(toDestroy.gameObject);
        }

        // Inside this loop, bs is each listed building and hides this teleporter's own bs field.
        foreach (BuildingScript bs in BuildingManager.instance.buildings)
        {
            if (bs.data.buildingType == BuildingType.Teleporter)
            {
                if(bs.island != 0)
                {
                    TeleporterOffMeshLink teleporterOffMeshLink = Instantiate(oml_prefab, transform);
                    teleporterOffMeshLink.offMeshLink.endTransform = bs.transform;
                    teleporterOffMeshLink.SetTeleporter(this);
                    offMeshLinks.Add(teleporterOffMeshLink);
                }
            }
        }
    }

    public void DeactivateOtherOffMeshLinksExcept(TeleporterOffMeshLink activeOffMeshLink)
    {
        // Every listed link is set, so passing a link not in the list, or null, deactivates all of
        // them.
        foreach (TeleporterOffMeshLink oml in offMeshLinks)
        {
            if(oml != activeOffMeshLink)
            {
                oml.offMeshLink.activated = false;
            }
            else
            {
                oml.offMeshLink.activated = true;
            }
        }
    }

    public void UpdateOffMeshLinkPosition()
    {
        foreach (TeleporterOffMeshLink oml in offMeshLinks)
        {
            // Links keep their old positions until this is called after an endpoint moves.
            oml.offMeshLink.UpdatePositions();
        }
    }
}
