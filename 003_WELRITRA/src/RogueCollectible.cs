/*
 * Pooled loot pickup. Initialize prepares it on each spawn or reuse, a Player-tagged trigger
 * collects it once durationUncollectable has passed, and Collect adds the item to
 * Inventory.instance, shows feedback and hands the object back to the loot manager's pool.
 */
using UnityEngine;

public class RogueCollectible : MonoBehaviour
{
    string tagToCompareTo = "Player";
    [Tooltip("Upon instantiation, this collectible is not collectable until 0.5s later, to let it complete its animation and for player to see it")]
    public float durationUncollectable = 0.5f;
    public AudioClip collectSnd;
    public Collider collider;
    public ItemBox itemBox;
    public GameObject spotShadow;
    
    [Header("Auto assigned")]
    ItemType itemType;
    int resourceAmtToGain = 1;
    public bool isOnFloor;
    public PlaceableObject originBuilding;

    float timeSpawned;
    /// <summary>
    /// Editor helper that fills references from children; it expects a child named SpotShadow.
    /// </summary>
    private void Reset()
    {
        collider = GetComponentInChildren<Collider>(true);
        itemBox = GetComponentInChildren<ItemBox>(true);
        spotShadow = transform.Find("SpotShadow").gameObject;
    }

    /// <summary>
    /// Runs on each reuse, resetting the collider, floor state, shadow and spawn time that an
    /// earlier pickup changed.
    /// </summary>
    public void Initialize(ItemType itemType, int resourceAmtToGain)
    {
        this.itemType = itemType;
        this.resourceAmtToGain = resourceAmtToGain;
        
        itemBox.UpdateMesh(itemType);
        collider.enabled = true;
        isOnFloor = false;
        
        timeSpawned = Time.time;
        
        spotShadow.SetActive(false);
    }

    void OnTriggerStay(Collider other)
    {
        if (other.CompareTag(tagToCompareTo))
        {
            if (Time.time - timeSpawned < durationUncollectable)
            {
                return;
            }
            Collect();
        }
    }

   
    void Collect()
    {
        Inventory.instance.AddItem(itemType, resourceAmtToGain);

        // Disabled so further trigger calls cannot collect it again before it is pooled.
        collider.enabled = false;
        
        ObjectPool.createText("+" + resourceAmtToGain + Item.GetSprite(itemType), transform.position);

        Boathouse.instance.uiManager.CreateFlyToBoathouseInventoryObject(itemType, LocalPlayer.instance.transform.position);

        Boathouse.instance.lootManager.PoolObject(this);
    }

    public void OnJustDroppedOnTheFloor()
    {
        isOnFloor = true;
        spotShadow.SetActive(true);
    }
}
