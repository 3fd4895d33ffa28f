/*
 * Shows a dialog by index when anything tagged Player enters this trigger, and closes the current
 * dialog when it leaves.
 */
using Photon.Pun;
using UnityEngine;

public class OnTriggerEnterDisplayDialog : MonoBehaviour
{
    public int dialogIndex;

    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            // Index 117 is handled specially. Offline, it shows 119 once the cave key has been
            // used, 118 while a golden key is held and 117 otherwise. Online, it always shows 121.
            if(dialogIndex == 117)
            {
                if (PhotonNetwork.OfflineMode)
                {
                    if (Game.current.hasUsedKeyToUnlockCave)
                    {
                        Dialog.displayDialog(119);
                    }
                    else
                    {
                        if (Inventory.instance.getItemCount(ItemType.GoldenKey) > 0)
                        {
                            Dialog.displayDialog(118);
                        }
                        else
                        {
                            Dialog.displayDialog(117);
                        }
                    }
                } else
                {
                    Dialog.displayDialog(121);
                }

             
            } else
            {
                Dialog.displayDialog(dialogIndex);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Any Player-tagged collider leaving closes whichever dialog is open, not only the one
            // shown here.
            Dialog.instance.close.Invoke();
        }
    }
}
