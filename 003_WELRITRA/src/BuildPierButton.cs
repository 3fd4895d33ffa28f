/*
 * Handles the one-time building of the pier. A click checks the Pier_Construction research and, if
 * the pier is unbuilt and enough wood is available, builds it locally when offline, or posts a
 * chat notice and routes through MultiplayerEvents when online. buildPierForTheFirstTime sets the
 * save flag and shows the boat camera once, then calls buildPierObjectsOnly. buildPierObjectsOnly
 * shows the pier mesh, hides this button's parent, enables settler boats, spawns Alf if he was not
 * hired, rebuilds the nav mesh, restarts music and refreshes fences on the adjoining deck.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;

public class BuildPierButton : MonoBehaviour
{
    public Button button;
    [Tooltip("Reference to the pier mesh that is purely visual")]
    public GameObject pier;
    [Tooltip("Reference to the parent of this object (so that the BuildPierButton never shows again)")]
    public GameObject parentToDeactivate;
    public Transform pierDeck;
    public int woodCost = 20;

    public TMPro.TMP_Text costText;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(()=>
        {
            ClickedBuildPierButton();
        });

        // The cost label appends a TextMeshPro sprite tag, so 20 renders as "20" followed by the
        // wood icon.
        costText.text = woodCost.ToString() + "<sprite name=Wood>";
    }

    /// <summary>
    /// Returns true only when a build was started, either locally or through the multiplayer event.
    /// </summary>
    public bool ClickedBuildPierButton()
    {
        if (!Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Pier_Construction))
        {
            PopupBox.instance.OpenPopup(PopupBox.PopupID.PLAYER_DONT_HAVE_PIER_UNLOCK);
        }
        else 
        {
            if (!Game.current.hasBuiltPier && Inventory.instance.CheckIfEnoughItems(ItemType.Wood, woodCost))
            {
                if (PhotonNetwork.OfflineMode)
                {
                    buildPierForTheFirstTime();
                }
                else
                {
                    // The player's nickname is wrapped in a yellow colour tag as the argument to
                    // the chat message.
                    Chat.instance.displayMessage(Chat.MessageID.PLAYER_BUILD_PIER, Chat.MessageType.Story, new[] { "<color=yellow>" + PhotonNetwork.NickName + "</color>" });
                    MultiplayerEvents.instance.buildPierForTheFirstTime();
                }
                return true;
            }
            else
            {
                // The failure log is written only in builds, not in the editor.
                if(!Application.isEditor) Debug.Log("FAILED TO BUILD PIER!\nhasBuiltTier:" + Game.current.hasBuiltPier + "\nhasEnoughWood: " + Inventory.instance.getItemCount(ItemType.Wood) + "/" + woodCost);
            }
        }
        return false;
    }

    public void buildPierForTheFirstTime()
    {
        // The camera and save flag are handled once; the pier objects are rebuilt on every call.
        if (!Game.current.hasBuiltPier)
        {
            Toolbox.instance.showBoatCamera();
            Game.current.hasBuiltPier = true;
        }
        buildPierObjectsOnly();
    }

    public void buildPierObjectsOnly()
    {
        if (!Application.isEditor) Debug.Log(@"buildPierObjectsOnly");

        pier.gameObject.SetActive(true);
        parentToDeactivate.gameObject.SetActive(false);

        Toolbox.instance.boatManager.enableSettlerBoatsToSpawn();

        if(!Game.current.hasHiredAlf) {
            // Spawns one settler boat carrying Alf; each one-element array describes that single
            // settler.
            Toolbox.instance.boatManager.spawnNewSettlerBoatLocally(0, new string[] { "Alf" }, new bool[] { true }, new int[] { 1414 }, new int[1] { 1 }, new int[1] { 0 });
        }

        Toolbox.instance.navMeshManager.updateNavMesh();
        Toolbox.instance.playDefaultMusic(true);

        // Looks up the deck one unit along negative x from pierDeck and recalculates its fences
        // only if one is found.
        Deck deck = Toolbox.instance.buildingManager.getDeckAtPos(pierDeck.transform.position + new Vector3(-1, 0, 0));
        if (deck != null) {
            deck.recalculateFences();
        }
    }
}
