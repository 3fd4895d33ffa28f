/*
 * Holds the island docks and answers island questions: which dock to move the player to, which
 * music track and localized name belong to an island, and whether the boat islands and the
 * signboard show. Initialize fills docks from the children, and GoToNextIsland and
 * GetIslandMusicTrack read that array.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.Localization;

public class IslandManager : MonoBehaviour
{
    public GameObject signboard;
    public Dock[] docks;

    public GameObject[] boatIslands;

    public LocalizedString[] islandNameReferences;

    int currentDock = 0;

    public void Initialize()
    {
        docks = GetComponentsInChildren<Dock>(true);
    }

    private void Start()
    {
        // The signboard shows in the free version or when the islands content is not owned.
        signboard.SetActive(Game.isFreeVers || (!Main.instance.gameData.hasIslands));
    }

    public void GoToDock(IslandType islandType)
    {
        // The lookup goes through DockManager rather than this object's docks; alighting moves the
        // player to the dock, so the effect and sound play at the new position.
        Dock dock = DockManager.instance.GetDockByIsland(islandType);

        currentDock = dock.index;
        dock.AlightAndStandOnDock();

        ObjectPool.createObject("Buff 6", null, Toolbox.instance.player.transform.position);
        AudioPlayer.PlaySound(15);
    }

    public void GoToNextIsland()
    {
        // Cycles through islands 0 to 3: from 2 it goes to 3, and from 3 or above back to 0.
        int island = Game.current.currentIsland + 1;
        if(Game.current.currentIsland > 2)
        {
            island = 0;
        }

        // If no dock matches the island, the first dock is used.
        Dock dock = docks[0];
        foreach(Dock d in docks)
        {
            if(d.island == island)
            {
                dock = d;
                break;
            }
        }
        dock.AlightAndStandOnDock();
    }


    public int GetIslandMusicTrack(int island)
    {
        foreach (Dock dock in docks)
        {
            if (dock.island == island)
            {
                return dock.musicToPlay;
            }
        }

        // -1 when no dock has this island.
        return -1;
    }

    public void ShowIslands(bool activeSelf)
    {
        foreach(GameObject go in boatIslands)
        {
            go.SetActive(activeSelf);
        }
    }

    public string GetIslandName(int islandIndex)
    {
        // An index at or past the end of the name list gives an empty string.
        if(islandIndex < islandNameReferences.Length)
        {
            return islandNameReferences[islandIndex].GetLocalizedString();
        }

        return "";
    }
}
