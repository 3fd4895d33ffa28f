using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fades renderers that sit between the camera and the player, plus any objects registered
/// externally, and restores their original shared materials once they are clear.
/// </summary>
public class MakeWallsTransparentWhenBlocked : MonoBehaviour
{
    Transform player;
    Transform camera;

    public Vector3 offest = new Vector3(0, 0.5f, 0);

    [SerializeField]
    private List<MeshRenderer> ObjectToHide = new List<MeshRenderer>(); //wall norths, parents of south and east walls, not ground colliders
    private List<MeshRenderer> ObjectToShow = new List<MeshRenderer>(); 
    [SerializeField]
    private List<MeshRenderer> externalObjectsToHide = new List<MeshRenderer>(); //furniture or NonWalls

    private Dictionary<Transform, Material[]> originalMaterials = new Dictionary<Transform, Material[]>();
    public bool isEnabled = true;
    [Tooltip("Layers of walls we want to turn transparent")]
    public LayerMask layerMask = 1 << 0; //default
    [Tooltip("Alpha value of walls when an object blocks the player")][Range(0f, 1f)]
    public float minimumAlpha = 0.1f;
    [Tooltip("Any white material that will be assigned to transparent objects.\nIt needs to be white as it will inherit a texture. Alpha value does not matter as it is overridden by script.")]
    public Material transparentMaterial;

    // Start is called before the first frame update
    void Start()
    {
        player = LocalPlayer.instance.transform;
        camera = Camera.main.transform;
    }

    public void SetPlayer(Transform player)
    {
        this.player = player;
    }

    public void MakeExternalObjectTransparent(MeshRenderer obstructingMesh)
    {
        externalObjectsToHide.Add(obstructingMesh);
        SetModeTransparent(obstructingMesh);
    }
    public void MakeExternalObjectOpaque(MeshRenderer obstructingMesh)
    {
        externalObjectsToHide.Remove(obstructingMesh);
        ObjectToShow.Add(obstructingMesh);
    }

    void LateUpdate()
    {
        ManageBlockingView();

        foreach (MeshRenderer obstruction in ObjectToHide)
        {
            if (obstruction != null)
            HideObstruction(obstruction); //wall norths, parents of south and east walls, not ground colliders
        }
        foreach (MeshRenderer obstruction in externalObjectsToHide)
        {
            if (obstruction != null)
                HideObstruction(obstruction); //furniture or NonWalls
        }

        foreach (MeshRenderer obstruction in ObjectToShow)
        {
            if (obstruction != null)
                ShowObstruction(obstruction);
        }
        // ObjectToShow only lives for one frame. Anything still obstructing was taken back out of
        // it during ManageBlockingView.
        ObjectToShow.Clear();//clear the lists
    }

    void ManageBlockingView()
    {

        Vector3 target = player.transform.position + offest;
        // The ray length is measured from this object's position, not from the camera, though the
        // ray starts at the camera.
        float distance = Vector3.Distance(transform.position, target);

        RaycastHit[] hits = Physics.RaycastAll(camera.position, target - camera.position, distance, layerMask);
        // Unity is querying LayerMask.value, which is a bitmask

        //if there are obstructions
        if (hits.Length!=0)
        {
            // Every renderer hidden last frame is queued for restoring. Those hit again are taken
            // back out below.
            foreach (MeshRenderer obstructing in ObjectToHide) //add the obstructions to the ObjectToShow List, so we can process them later
            {
                ObjectToShow.Add(obstructing);
            }
            ObjectToHide.Clear(); //clear the list ObjectToHide

            //if the script is active
            if (isEnabled)
            {
                //for each obstruction
                foreach (RaycastHit hit in hits)
                {
                    MeshRenderer[] renderers = hit.transform.GetComponentsInChildren<MeshRenderer>();


                    for (int i = 0; i < renderers.Length; i++)
                    {
                        ObjectToHide.Add(renderers[i]); //add the object as a ObjectToHide in the list. We need to add them to a List, so we can process each obstruction individually and reset the transparency when the player is no longer obstructed.
                        ObjectToShow.Remove(renderers[i]); //remove the object from the ObjectToShow list. We are adding and deleting the same item at the same frame to be sure if the obstruction remains the same in the next frame.
                        SetModeTransparent(renderers[i]);
                    }
                }
            }
        }
        else //no obstructions, so we can show everything!
        {
            foreach (MeshRenderer obstructing in ObjectToHide) //add the obstructions to the ObjectToShow List, so we can process them later
            {
                ObjectToShow.Add(obstructing);
            }
            ObjectToHide.Clear();
        }
    }

    void HideObstruction(MeshRenderer obj)
    {
        // Reading materials gives per-renderer instances. Alpha is forced on every frame,
        // overriding the template's alpha.
        Material[] materials = obj.materials;

        for (int i = 0; i < materials.Length; i++)
        {
            Color color = materials[i].color;
            color.a = minimumAlpha;
            materials[i].color = color;
        }

        obj.materials = materials;
    }

    void ShowObstruction(MeshRenderer obj)
    {
        SetModeOpaque(obj);
    }

    private void SetModeTransparent(MeshRenderer renderer)
    {
        Material[] originalMaterial = renderer.sharedMaterials; //material
        // The dictionary is keyed by transform and stores the originals only once. A renderer that
        // is already transparent is left alone, so the true originals are never overwritten.
        if (!originalMaterials.ContainsKey(renderer.transform))
        {
            originalMaterials.Add(renderer.transform, originalMaterial);
        }
        else
        {
            //it is already transparent
            return;
        }
        Material[] transparentMaterials = new Material[renderer.sharedMaterials.Length];
        for (int i = 0; i < transparentMaterials.Length; i++)
        {
            // Each slot gets a fresh copy of the white template carrying the original texture.
            transparentMaterials[i] = new Material(transparentMaterial);
            transparentMaterials[i].mainTexture = originalMaterial[i].mainTexture;
        }

        renderer.sharedMaterials = transparentMaterials;
    }

    private void SetModeOpaque(MeshRenderer renderer)
    {
        if (originalMaterials.ContainsKey(renderer.transform))
        {
            // Restores the stored originals and forgets them, which lets a later
            // SetModeTransparent capture again.
            renderer.materials = originalMaterials[renderer.transform];
            originalMaterials.Remove(renderer.transform);
        }
    }
}
