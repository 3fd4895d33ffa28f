/*
 * Saves and loads separate inventories as encrypted text files in a MultiplayerInventories folder
 * under the save path, named after the game's guid. Inspector buttons let a tester make GUIDs, add
 * random items, load a named file into the live inventory, and open the save folder.
 */
using System.Collections.Generic;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.UI;




public class SaveLoadMultiplayerInventory : Singleton<SaveLoadMultiplayerInventory> {

	[Button(null, EButtonEnableMode.Always)]
	public void SaveInventory() {

		// The file is "mp_inventory_" plus the guid with an .inv extension. LoadInventory builds
		// the same name from the guid it is given.
		ReadWriteTextFile.WriteString("mp_inventory_" + Game.current.guid, SaveLoad.getSaveFileStringEncrypted(Inventory.instance.items), ReadWriteTextFile.saveFilePath + "/MultiplayerInventories/", ".inv");
		Debug.Log("Saved inventory to file");
	}

	public List<Item> LoadInventory(string fileGuid) {
		string text = ReadWriteTextFile.ReadString("MultiplayerInventories/mp_inventory_" + fileGuid, false, ".inv");
		// An empty read returns null so callers can keep their current items, as LoadFile does.
		if (text == "") {
			return null;
		}
		return SaveLoad.GetInventoryFromString(text);
	}

	[Header("Test Only")]
	public string fileName = "mp_inventory_1234";

	[Button(null, EButtonEnableMode.Always)]
	void GenerateGUID() {
		print(System.Guid.NewGuid());
		print(System.Guid.NewGuid().ToString());
	}

	[Button(null, EButtonEnableMode.Always)]
	void AddItems() {

		// The item type is 0 to 100 and the amount 1 to 99, because the integer Random.Range
		// leaves out its upper bound.
		ItemType itemType = (ItemType)Random.Range(0, 101);
		int amount = Random.Range(1, 100);
		Inventory.instance.AddItem(itemType, amount);
		print("Add:" + itemType.ToString() + " " + amount.ToString());
	}
	[Button(null, EButtonEnableMode.Always)]
	void LoadFile() {
		List<Item> inventoryFromString = LoadInventory(fileName);
		if (inventoryFromString != null) {
			// The inventory and game state are given the same loaded list.
			Inventory.instance.items = (Game.current.items = inventoryFromString);
			Debug.Log("loaded");
		}
		else {
			Debug.Log("items null");
		}
	}

	[Button(null, EButtonEnableMode.Always)]
	void OpenSaveFolder() {
		string location = ReadWriteTextFile.saveFilePath + "/";
		// Forward slashes become backslashes for the file URL.
		location = location.Replace("/", @"\");   // explorer doesn't like front slashes

		Application.OpenURL("file://" + location);
	}
}
