/*
 * Starts the lighthouse repair through MultiplayerEvents when the player has enough steel, and
 * posts a story chat message in online games. FirstTimeFixingLighthouse runs the one-time results:
 * the repair itself, the first steel trader, a delayed camera and dialog, and a notification. A
 * flag makes repeat calls return early.
 */
using ExitGames.Client.Photon;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;

public class FixLighthouseButton : MonoBehaviour
{
    public int repairSteelCost = 10;
    public Lighthouse lighthouse;

    bool isLighthouseFixed;

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(()=> ClickedFixButton());
    }

    private void ClickedFixButton()
    {
        // Needs repairSteelCost steel, 10 by default; without enough, the click does nothing.
        if (Inventory.instance.CheckIfEnoughItems(ItemType.Steel, repairSteelCost))
        {
            MultiplayerEvents.instance.FixLighthouse();

            if(!PhotonNetwork.OfflineMode)
            {
                Chat.instance.displayMessage(10, Chat.MessageType.Story, PhotonNetwork.LocalPlayer.NickName);
            }
        }
    }

    public void FirstTimeFixingLighthouse()
    {
        if (isLighthouseFixed)
        {
            return;
        }
        lighthouse.fixLighthouse();
        Toolbox.instance.boatManager.SpawnFirstSteelTrader(false);
        // Invoke finds the method by its name after half a second, so the string must match the
        // method name.
        Invoke("ActivateTraderCameraCR", 0.5f);
        isLighthouseFixed = true;
        Toolbox.instance.notificationManager.DisplayIfNotYetSeen(8);
    }

    private void ActivateTraderCameraCR()
    {
        Toolbox.instance.setCamera(10, true);
        Dialog.instance.Display(76);
    }

    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

}
