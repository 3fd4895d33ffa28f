/*
 * Shows a marker on a selected working building and tints it by whether its spot lies on the
 * navigation mesh. Awake subscribes to move, rotate, select and deselect events only for buildings
 * that can work and also craft, produce, consume or restore a stat, and always starts hidden. Show
 * skips underwater buildings and those off island 0, and needs at least one human.
 */
using Steamworks;
using UnityEngine;



public class AiBackupSpot : MonoBehaviour
{
    public MeshRenderer meshRenderer;
    public BuildingScript bs;
    public Material greenSettlerMat;
    public Material redSettlerMat;

    private void Reset()
    {
        meshRenderer = GetComponent<MeshRenderer>();
        bs = GetComponentInParent<BuildingScript>();
    }

    void Awake()
    {
        if (Scenes.isGameScene && !bs.data.cannotWork)
        {
            if (bs.data.canCraftItems || !bs.doesNotProduceResources || bs.isConsumingSomething || bs.data.statRestored != null)
            {
                bs.onMove += UpdateColor;
                bs.onRotate += UpdateColor;
                bs.onSelect += Show;
                bs.onDeselect += Hide;
            }
        }

        Hide();
    }


    private void Show()
    {
        if (Scenes.isGameScene)
        {
            if (bs.isUnderwater || bs.island != 0)
            {
                return;
            }
        }

        if (Game.current.humanCount > 0)
        {
            meshRenderer.enabled = true;
            gameObject.SetActive(true);
            UpdateColor();
        }
    }


    private void Hide()
    {
        gameObject.SetActive(false);
    }


    private void UpdateColor()
    {
        // Move and rotate events fire while the marker is hidden too, so inactive markers skip the
        // navmesh sample.
        if (gameObject.activeSelf)
        {
            // The 0.03 radius makes the marker green only when the navmesh lies almost exactly at
            // its position.
            if (UnityEngine.AI.NavMesh.SamplePosition(transform.position, out UnityEngine.AI.NavMeshHit hit, maxDistance: 0.03f, UnityEngine.AI.NavMesh.AllAreas))
            {
                meshRenderer.material = greenSettlerMat;
            }
            else
            {
                meshRenderer.material = redSettlerMat;
            }
        }
    }
}
