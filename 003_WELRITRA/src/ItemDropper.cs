/*
 * Drops items from the player's inventory as physical boxes, through a storage panel. OpenWindow
 * creates the panel on first use and wires its throw button to DropItem. Update keeps that button
 * clickable only while an item is selected. DropItem checks the selection, whether single-player
 * use is allowed and whether the inventory holds enough. It then spawns a box locally when offline
 * or through Photon when online, and tosses it with a random force. Boxes are tracked in
 * itemBoxList, and the oldest is destroyed once the count passes maxDropAmount.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using NaughtyAttributes;
using UnityEngine.SceneManagement;
using Photon.Pun;

public class ItemDropper : Singleton<ItemDropper>
{
	[SerializeField] public ItemBox itemBoxPrefab;
	[SerializeField] public StoragePanel storagePanelPrefab;
	[HideInInspector] public StoragePanel storagePanel;

    [ReadOnly] public List<ItemBox> itemBoxList;

    public int maxDropAmount = 30;
    [Tooltip("Whether item dropper can be built and used when playing in SinglePlayer (Offline Mode)")]
    public bool ableToUseInSingleplayer = true;

    void Start()
    {
    }
    void Update()
    {
		if (storagePanel != null)
		{
            // Requires OpenWindow to have created storagePanel. Until then, nothing happens here.
            storagePanel.throwBtn.interactable = storagePanel.selectedItemData != null;
        }
    }

    public bool TryToCloseWindow()
    {
        if (storagePanel != null && storagePanel.isOpen)
		{
            storagePanel.Close();
            // Returns true only when an open panel was actually closed, so callers can tell the
            // close was handled.
            return true;
        }    

        return false;
    }

    [NaughtyAttributes.Button]
    public void OpenWindow()
    {
        if (storagePanel == null)
        {
            storagePanel = Instantiate(storagePanelPrefab, UIManager.instance.transform);
            storagePanel.throwBtn.onClick.AddListener(DropItem);
            storagePanel.throwBtn.interactable = false;
        }

        // Runs on every open, not just the first, so the panel is set up again each time.
        storagePanel.InitializeItemDropper();
    }

    public EnterAmount enterAmount
	{
        get
		{
            // These accessors read through storagePanel and need OpenWindow to have run.
            return storagePanel.enterAmount;
        }
	}

    public Toggle allowYourselfToLootToggle
    {
        get
        {
            return storagePanel.allowYourselfToLootToggle;
        }
    }

    public int currentDropAmount
	{
		get
		{
            return itemBoxList.Count;
        }
	}

    void DropItem()
    {
        if (storagePanel.selectedItemData == null)
        {
            MessageScript.instance.displayMessage("Select an item to drop first.", 2f, false);
            return;
		}

		if (PhotonNetwork.OfflineMode && !ableToUseInSingleplayer)
		{
            MessageScript.instance.displayMessage("Can only be used in multiplayer.", 2f, false);
            return;
        }

        if (Inventory.instance.CheckIfEnoughItems(storagePanel.selectedItemData.itemType, enterAmount.quantity))
        {
            var player = Toolbox.instance.player;
            ItemBox newBox;
            if (PhotonNetwork.OfflineMode)
            {
                newBox = Instantiate(itemBoxPrefab, player.transform.position + new Vector3(0f, 0.8f, 0f), Quaternion.identity);
				newBox.UpdateMesh(storagePanel.selectedItemData.itemType, -100);
            } 

            else
            {
                // PUN instantiates by a path under a Resources folder. The prefab must sit at
                // Items/ with the same name as itemBoxPrefab.
                newBox = PhotonNetwork.Instantiate("Items/" + itemBoxPrefab.name, player.transform.position + new Vector3(0f, 0.8f, 0f), Quaternion.identity).GetComponent<ItemBox>();
				// The online branch passes the dropper's Photon actor number, where the offline
				// branch passes -100.
				newBox.UpdateMesh(storagePanel.selectedItemData.itemType, player.character.photonPlayer.ActorNumber);
			}
			
            newBox.SetQuantity(enterAmount.quantity);
			// Random.Range with ints excludes the maximum. X and Z therefore fall in -25..24, and
			// the upward Y force in 225..274.
			newBox.rb.AddForce(new Vector3(Random.Range(-25,25), 250+Random.Range(-25, 25), Random.Range(-25, 25)));
            storagePanel.Close();

			itemBoxList.Add(newBox);
            // The lambda captures this box, so each box removes only itself from the list.
            newBox.onDestroyed += () => { itemBoxList.Remove(newBox); };

            // With the default of 30, dropping a 31st box destroys the oldest at index 0. Its list
            // entry is left to the onDestroyed handler.
            if (currentDropAmount > maxDropAmount)
			{
                if (PhotonNetwork.OfflineMode)
				{
                    Destroy(itemBoxList[0].gameObject);
                } else
				{
                    PhotonNetwork.Destroy(itemBoxList[0].gameObject);
                }
            }
        }
    }
}
