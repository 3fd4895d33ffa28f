/*
 * Editor tool, driven by inspector buttons, that sends items to one other player in the Photon
 * room. printPlayerList logs every player with their index in PhotonNetwork.PlayerList; that index
 * goes into playerListIndex. gift checks that the two arrays pair up and the index is in range,
 * converts item types to ints, announces the gift in the sender's chat, and sends an RPC addressed
 * to that single Player. The receiving client adds each pair to its own Inventory and announces
 * each item in its chat.
 */
using NaughtyAttributes;
using Photon.Pun;
using UnityEngine;

/// <summary>
/// Tool for gifting other player. Scans the player list, sends gifts to one.
/// Just press button since it's already written. No need to code or anything at all.
/// </summary>
public class GiftPlayer : MonoBehaviourPun
{
    /// <summary>
    /// Item type list to be given to the receiver
    /// </summary>
    public ItemType[] itemTypeArray;

    /// <summary>
    /// Quantity list to be given to the receiver. These two lists will be added together.
    /// </summary>
    public int[] quantityArray;

    /// <summary>
    /// Which player to receive this gift
    /// </summary>
    public int playerListIndex = -1;

    [Button]
    void printPlayerList() {
		Photon.Realtime.Player[] players = PhotonNetwork.PlayerList;
        string toPrint = players.Length + " players found.";
		for (int i = 0; i < players.Length; i++)
		{
			toPrint += "\n" + players[i].NickName + ": #<color=yellow>" + i + "</color>";
		}
        print(toPrint);
	}

    [Button]
    void gift()
    {
        // The arrays are paired by position: [wood, stone] with [5, 2] gives 5 wood and 2 stone.
        if (itemTypeArray.Length != quantityArray.Length)
        {
            Debug.LogError("itemTypeArray.Length != quantityArray.Length");
            return;
        }

        // Valid indices run from 0 to PlayerList.Length - 1, the same numbering printPlayerList
        // shows.
        if (playerListIndex < 0 || playerListIndex >= PhotonNetwork.PlayerList.Length)
        {
            Debug.LogError("playerList[" + playerListIndex + "] is out of range. We only have " + PhotonNetwork.PlayerList.Length + " players.");
            return;
        }

        // The RPC carries plain int arrays, and receiveGiftsRpc casts each value back to ItemType.
        int[] itemTypeArrayInt = new int[itemTypeArray.Length];
        for (int i = 0; i < itemTypeArray.Length; i++)
        {
            itemTypeArrayInt[i] = (int)itemTypeArray[i];
        }

		if (PhotonNetwork.PlayerList[playerListIndex] == null)
		{
			print("NULL");
		}
		else
		{
			print(PhotonNetwork.PlayerList[playerListIndex].NickName);
		}

        // Display chat message
		Chat.instance.displayMessage(PhotonNetwork.NickName + " sent a gift to " + PhotonNetwork.PlayerList[playerListIndex].NickName);

		sendGifts(playerListIndex, itemTypeArrayInt, quantityArray);
    }

	private void sendGifts(int playerListIndex, int[] itemTypeArray, int[] quantityArray) 
    {
        if (PhotonNetwork.PlayerList[playerListIndex] == null)
        {
            print("A");
        }
        if (itemTypeArray == null)
        {
            print("B");
        }
        if (quantityArray == null)
        {
            print("C");
        }

        // Targeting a Player rather than an RpcTarget means only that client runs receiveGiftsRpc.
        photonView.RPC(nameof(receiveGiftsRpc), PhotonNetwork.PlayerList[playerListIndex], itemTypeArray, quantityArray);
    }

	[PunRPC]
	public void receiveGiftsRpc(int[] itemTypeArray, int[] quantityArray)
	{
		// The loop runs on the receiver, so PhotonNetwork.NickName here is the receiver's own
		// name. It relies on the sender's length check for quantityArray.
		for (int i = 0; i < itemTypeArray.Length; i++)
		{
            Inventory.instance.AddItem((ItemType)itemTypeArray[i], quantityArray[i], true);

			Chat.instance.displayMessage("<color=yellow>" + PhotonNetwork.NickName + "</color> received " + 
            quantityArray[i] + " " + Item.GetSprite((ItemType)itemTypeArray[i]));
		}

	}
}
