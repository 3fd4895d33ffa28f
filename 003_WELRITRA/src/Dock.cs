/*
 * Lets the player board a boat at a dock and later alight onto it, with the same interact key or
 * buttons doing both. Start hides the boat marker and turns the dock off when its island's content
 * flag is missing. Update shows the button suited to the player's height and turns a key press
 * into Interact. Interact applies per-island blocks, then ToggleBoat either places the shared
 * PlayerBoat at boatPos and rides it, or parks the boat there, hides it and teleports the player
 * onto the dock.
 */
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[SelectionBase]
public class Dock : MonoBehaviour
{
    [Tooltip("When docking here, sets the player's island value to this value")]
    public IslandType islandType;
    /// <summary>
    /// Numeric form of islandType; DockManager and IslandManager match docks against island numbers
    /// through this.
    /// </summary>
    public int island => (int) islandType;
    public Transform boatPos;

    [Tooltip("If 0, plays default music. If -1, wont change music.")]
    public int musicToPlay = -1;

    public Button[] interactButtons;

    public GameObject[] specialObjs;
    public int index
    {
        get;
        private set;
    }

    void Start()
    {
        // Index derived from the GameObject's name; UpdateActiveObjects tests it and
        // IslandManager.GoToDock records it.
        index = Toolbox.getIndex(name);
            
        foreach(Button btn in interactButtons)
        {
            // Every button runs the same Interact, so it does not matter which one is clicked;
            // each label shows the bound interact key.
            btn.onClick.AddListener(() => Interact());
            btn.GetComponentInChildren<TextMeshProUGUI>().text = SaveLoad.shortcutKeys.interactKey.ToString();
        }

        // boatPos only marks where the boat is placed and parked, so its own object stays hidden.
        boatPos.gameObject.SetActive(false);
        UpdateActiveObjects();

        // Each of these three islands needs its own unlock flag in the game data; without it the
        // whole dock object is turned off.
        if (islandType == IslandType.Moon_Bunny_Island && !Main.instance.gameData.hasMooncakeUpdate)
        {
            gameObject.SetActive(false);
        }
        if (islandType == IslandType.Wizard_Island && !Main.instance.gameData.hasAsteriaIsland)
        {
            gameObject.SetActive(false);
        }
        if (islandType == IslandType.Krexel_Island && !Main.instance.gameData.hasKrexelIsland)
        {
            gameObject.SetActive(false);
        }
    }

    public void UpdateActiveObjects()
    {
        // Only the dock with index 4 has a special object, shown once the hook to Cow Island is
        // built; its specialObjs must then hold at least one entry.
        if (index == 4)
        {
            specialObjs[0].SetActive(Game.current.hasBuiltHookToCowIsland);
        }
    }

    private void Update()
    {
        bool allowInputKey = Toolbox.instance.allowInputKeys;
        // With two or more buttons, the first is for a player above height 1 and the second for
        // one at or below it, so only one of the pair shows; at y = 1.0 the second is shown.
        if(interactButtons.Length > 1)
        {
            interactButtons[0].gameObject.SetActive(Toolbox.instance.player.transform.position.y > 1);
            interactButtons[1].gameObject.SetActive(Toolbox.instance.player.transform.position.y <= 1);
        }

        // A key press counts only while some button is visible in the hierarchy, and the break
        // keeps several visible buttons from firing Interact more than once in a frame.
        foreach (Button btn in interactButtons)
        {
            if(btn.gameObject.activeInHierarchy)
            {
                if (Input.GetKeyDown(SaveLoad.shortcutKeys.interactKey) && allowInputKey)
                {
                    Interact();
                    break;
                }
            }
        }
    }

    void Interact()
    {
        // No boarding or alighting while the end cinematic plays.
        if (Toolbox.instance.endCinematic.isPlayingCinematic)
        {
            return;
        }

        bool canRideBoat = true;
        // Cow Island blocks only the case where the player is already on a boat and the hook is
        // not built; which dialog shows depends on whether the cows content is owned.
        if (islandType == IslandType.Cow_Island)
        {
            if (Game.current.isRidingBoat)
            {
                if (!Game.current.hasBuiltHookToCowIsland)
                {
                    canRideBoat = false;

                    if (!Main.instance.gameData.hasCows)
                    {
                        Dialog.instance.Display(122); // Build hook later
                    }
                    else
                    {
                        Dialog.instance.Display(71); // Build hook now
                    }
                }
            }
        }
        else if (islandType == IslandType.Astro_Island)
        {
            if (!Main.instance.gameData.hasAstroIsland)
            {
                canRideBoat = false;
                Dialog.instance.Display("This content is not available yet.", "Okay", ""); // Feature not available yet
            }
        }
        if (canRideBoat)
        {
            ToggleBoat();
        }
    }

    /// <summary>
    /// Chooses riding or alighting from PlayerBoat's current state, then leaves building mode,
    /// deselects and refreshes rabbits after either branch.
    /// </summary>
    void ToggleBoat()
    {
        if (PlayerBoat.instance.isRidingBoat)
        {
            StopRidingBoat();
        }
        else
        {
            RideBoat();
        }

        BuildingManager.instance.ExitBuildingMode();
        BuildingManager.instance.deselectBuilding();
        RabbitManager.instance.UpdateActiveSelf();
    }

    [NaughtyAttributes.Button]
    private void RideBoat()
    {
        // -1 means no boat is available; the message shows either way, but a player who can swim
        // still goes on to ride.
        if (PlayerBoat.instance.GetCurrentBoatToUse() == -1)
        {
            MessageScript.instance.DisplayMessageWithKey("You have not built a boat.", "", "", 2f);
            if (!Main.instance.gameData.canSwim)
            {
                return;
            }
        }
        Vector3 spawnPos = boatPos.position;
        // The boat takes boatPos's horizontal position but the height PlayerBoat reports, so the
        // marker's own y is ignored.
        spawnPos.y = PlayerBoat.instance.GetBoatHeight();
        PlayerBoat.instance.transform.position = spawnPos;
        PlayerBoat.instance.transform.rotation = boatPos.rotation;
        PlayerBoat.instance.RideBoat();

        // Hide fishing village when boating away
        if (HouseCanvas.CheckIfIslandCanBuildHousing(island))
        {
            Singleton<PropGroupManager>.instance.mainBasePropGroup.gameObject.SetActive(false);
            UIController.instance.HideBoathouseCanvas();
        }
    }

    public void AlightAndStandOnDock()
    {
        StopRidingBoat();
    }

    void StopRidingBoat()
    {
        // Alighting makes this dock's island the player's island before the player is moved onto
        // the dock.
        Toolbox.instance.player.SetIsland(island);

        // The boat is parked at boatPos and hidden rather than left where it was.
        PlayerBoat.instance.transform.position = boatPos.transform.position;
        PlayerBoat.instance.transform.rotation = boatPos.transform.rotation;
        PlayerBoat.instance.Hide();

        // The player lands on the dock's own transform with its rotation reset to identity.
        Toolbox.instance.player.Teleport(transform.position);
        Toolbox.instance.player.transform.rotation = Quaternion.identity;

        Toolbox.instance.playDefaultMusic(true);

        if(islandType == IslandType.Bird_Island)
        {
            AchievementManager.instance.GainAchievement(AchievementType.VisitBirdIsland);
        }
    }
}
