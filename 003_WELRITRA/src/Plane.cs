using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;

////Plane that is sent to gather resources from islands
public class Plane : MonoBehaviour
{
    //Script public variables
    public float baseSpeed = 2f;
    [ReadOnly]
    public float speed = 2f;
    [Tooltip("how many resources this plane can carry")]
    public int carryCapacity = 1;
    [Header("Assigned at runtime")]
    [Tooltip("how many resources this plane is currently carrying to base")]
    public int resourcesCarried = 1;
    
    public Island island;
    public PlaneState state;
    
    //Assigned the different hangar levels to make planes faster and stronger
    public void Initialize(int hangarLevel = 0) 
    {
        // Hangar level 0 keeps baseSpeed; level 2 gives 2 * 3 = 6.
        speed = baseSpeed * (hangarLevel + 1);
        resourcesCarried = 0;
    }

    // Start is called before the first frame update
    void Start()
    {
    }



    // Update is called once per frame
    void Update()
    {
        Vector3 targetPos = Air.instance.transform.position;
        //Plane going to resource from base
        if (state == PlaneState.GoingToIsland)
        {
            // Island trips aim 2 units above the island and base trips 1 unit below the base.
            targetPos = island.transform.position;
            targetPos.y += 2;
        }
        //Plane going back to base with resource
        else
        {
            targetPos = Air.instance.transform.position;
            targetPos.y -= 1;
        }
        transform.LookAt(targetPos);

        // Compares squared distance, so arrival means within 0.1 units.
        if ((transform.position - targetPos).sqrMagnitude > 0.01f) //If havent reached target yet, move closer
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPos, speed * Time.deltaTime);
        }
        else if (state == PlaneState.GoingToIsland) //If arrived at an island to collect resource
        {
            // Collect takes at most what is left, so resourcesLeft never goes below zero from
            // here; a dry island gives 0.
            state = PlaneState.ReturningToBase;
            int amountToCollect = Mathf.Min(island.resourcesLeft, carryCapacity);
            island.resourcesLeft -= amountToCollect;
            resourcesCarried += amountToCollect;
        }
        else if (state == PlaneState.ReturningToBase) //If arrived at base to deliver resource
        {
            // RemovePlaneFrom clears island and turns the plane home, so it docks on arrival
            // instead of reading a null island.
            if (island == null) //Destroy (dock) this plane because island taken over
            {
                Dock();
                return;
            }

            //Hand the carried resources to the base
            Inventory.instance.AddItem(island.itemData.itemType, resourcesCarried);
            resourcesCarried = 0;

            if (island.resourcesLeft <= 0) //Destroy (dock) this plane because depleted island
            {
                Dock();
                return;
            }

            state = PlaneState.GoingToIsland; //Go back to island again
        }
    }

    //Destroy (dock) this plane
    void Dock()
    {
        // Fields are reset before pooling because a reused plane keeps its old values.
        resourcesCarried = 0;
        island = null;
        Air.instance.planeManager.planes.Remove(this);
        ObjectPool.instance.PoolObject(gameObject);
    }
}
