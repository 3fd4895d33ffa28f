/*
 * Pickup that flies to the local player once they come within collectDist. On arrival it adds its
 * item to the inventory, shows a floating "+amount" text, then is pooled when offline or destroyed
 * over the network when online. SetItemType sets the item, amount and icon for each drop.
 */
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Collectible : MonoBehaviour
{
    private float collectDist = 5f, moveSpeed = 5f;
    public ItemType rewardItemType = ItemType.None;
    bool isBeingCollected;

    public SpriteRenderer spriteRenderer;

    int amount;

    // A pooled pickup is reused for a new drop, so it starts uncollected each time it is enabled.
    void OnEnable()
    {
        isBeingCollected = false;
    }

    public void SetItemType(ItemData itemData, int amount = 1)
    {
        this.rewardItemType = itemData.itemType;
        this.amount = amount;
        if (spriteRenderer)
        {
            this.spriteRenderer.sprite = itemData.icon;
        }
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 playerPos = PlayerManager.LocalPlayerInstance.transform.position;

        // Once triggered, the flag stays set until the object is re-enabled, so the pickup keeps
        // chasing a player who walks back out of range.
        if (!isBeingCollected && Toolbox.checkIfNearby(transform.position, playerPos, collectDist))
        {
            isBeingCollected = true;
        }

        if (isBeingCollected)
        {
            transform.position = Vector3.MoveTowards(transform.position, playerPos, moveSpeed * Time.deltaTime);
            if (Toolbox.checkIfNearby(transform.position, playerPos, 0.1f))
            {
                Inventory.instance.AddItem(rewardItemType, amount);
                ObjectPool.createText("+" + amount.ToString() + " " + Item.GetSprite(rewardItemType), playerPos);

                // Offline drops are created from the local pool and go back to it. Online drops
                // are networked objects and are removed through Photon.
                if (PhotonNetwork.OfflineMode)
                    ObjectPool.instance.PoolObject(gameObject);
                else
                    PhotonNetwork.Destroy(gameObject);
            }
        }
    }
}
