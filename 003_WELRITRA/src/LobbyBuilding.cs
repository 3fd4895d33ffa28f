/*
 * Seats the local player at a free StandHere child of a lobby building and stands them up again,
 * copying each change to every client. ClickedInteract toggles between the two actions based on
 * the local character's isInteracting flag. The local side checks for a free seat, stores the
 * player's position and sends an RPC with the player's actor number. Every client then finds that
 * character in the player list, moves it to the first free seat, marks the seat occupied and plays
 * the seated animation. Standing up restores the stored position locally and sends the matching
 * RPC, which frees the seat and restores movement everywhere.
 */
using Photon.Pun;
using UnityEngine;

public class LobbyBuilding : MonoBehaviour
{
    public string interactText;
    public StandHere[] standHere;
    /// <summary>
    /// Only set on the client that sat down, and used by it to move its character back when it
    /// stands up.
    /// </summary>
    Vector3 previousPosition;

    private void Start()
    {
        // Seats are collected from the children in hierarchy order, so all clients try them in the
        // same order.
        standHere = GetComponentsInChildren<StandHere>();
    }

    public void ClickedInteract()
    {
        if (Lobby.instance.character.isInteracting)
        {
            stopInteracting(Lobby.instance.character);
        }
        else
        {
            interact(Lobby.instance.character);
        }
    }

    void interact(Character c)
    {
        // This local check only rejects the request when every seat is taken; the seat actually
        // used is picked in interactRpc on each client.
        for (int i = 0; i < standHere.Length; i++)
        {
            if (!standHere[i].isOccupied)
            {
                previousPosition = c.transform.position;
                Lobby.instance.interactedBuilding = this;

                PhotonView.Get(this).RPC("interactRpc", RpcTarget.All, c.photonPlayer.ActorNumber);
                return;
            }
        }

        MessageScript.instance.DisplayMessageWithKey("No space to sit", "", "", 2);
    }

    [PunRPC]
    void interactRpc(int actorNumber)
    {
        // Characters are matched by actor number, which is the same on every client; an unknown
        // number does nothing.
        Character c = null;
        foreach (Character ch in Lobby.instance.photonManager.players)
        {
            if (ch.photonPlayer.ActorNumber == actorNumber)
            {
                c = ch;
                break;
            }
        }

        if (c == null)
            return;

        for (int i = 0; i < standHere.Length; i++)
        {
            if (!standHere[i].isOccupied)
            {
                c.isInteracting = true;
                c.transform.position = standHere[i].transform.position;
                c.transform.rotation = standHere[i].transform.rotation;
                c.disableMovement();
                c.standHere = standHere[i];

                // Marks the seat so later RPCs place the next player at a different one.
                standHere[i].Occupy(true, null);
                c.animator.Play("Checking Dice");

                return;
            }
        }
    }

    void stopInteracting(Character c)
    {
        if (c.isInteracting)
        {
            // The stored position is restored before the RPC, on this client only.
            c.transform.position = previousPosition;
            PhotonView.Get(this).RPC("stopInteractingRpc", RpcTarget.All, c.photonPlayer.ActorNumber);
        }
    }

    [PunRPC]
    void stopInteractingRpc(int actorNumber)
    {
        Character c = null;
        foreach (Character ch in Lobby.instance.photonManager.players)
        {
            if (ch.photonPlayer.ActorNumber == actorNumber)
            {
                c = ch;
                break;
            }
        }

        // Check if already isInteracting
        if (c == null || !c.isInteracting)
            return;

        c.isInteracting = false;
        c.enableMovement();
        // Frees the seat stored on the character in interactRpc.
        c.standHere.Occupy(false, null);
        c.animator.Play("Grounded");
    }
}
