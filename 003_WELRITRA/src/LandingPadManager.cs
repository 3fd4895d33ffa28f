/*
 * Tracks every built landing pad and human cannon through the building manager's build and delete
 * events, once Initialize has subscribed to them. On load it numbers the pads by list position and
 * points each cannon at the pad whose index its save data holds.
 */
using System.Collections.Generic;
using UnityEngine;

public class LandingPadManager : MonoBehaviour
{
    public List<LandingPad> landingPads = new List<LandingPad>();
    public List<HumanCannon> cannons = new List<HumanCannon>();

    public void Initialize()
    {
        Toolbox.instance.buildingManager.onBuiltBuilding += JustBuiltBuilding;
        Toolbox.instance.buildingManager.onAboutToDeleteBuilding += OnAboutToDeleteBuilding;
    }

    void JustBuiltBuilding(BuildingScript bs)
    {
        if (bs.data.buildingType == BuildingType.Landing_Pad)
        {
            LandingPad lp = bs.GetComponent<LandingPad>();
            // Pads are kept in build order, which SetAllPadIDs and the saved cannon targets depend
            // on.
            landingPads.Add(lp);
            
        }
        else if (bs.data.buildingType == BuildingType.Human_Cannon)
        {
            HumanCannon hc = bs.GetComponent<HumanCannon>();
            cannons.Add(hc);
        }
    }

    void OnAboutToDeleteBuilding(BuildingScript bs)
    {
        if (bs.data.buildingType == BuildingType.Landing_Pad)
        {
            // Removing a pad moves every later pad one position down in the list.
            landingPads.Remove(bs.GetComponent<LandingPad>());
        }
        else if (bs.data.buildingType == BuildingType.Human_Cannon)
        {
            cannons.Remove(bs.GetComponent<HumanCannon>());
        }
    }

    public void SetAllPadIDs()
    {
        int i = 0;
        foreach(LandingPad pad in landingPads)
        {
            // IDs follow the list order, so pad i gets id i.
            pad.id = i;
            i++;
        }
    }

    public void LoadAllCannonTargets()
    {
        if(!Main.instance.gameData.hasLandingPads)
        {
            return;
        }

        SetAllPadIDs();

        foreach(HumanCannon cannon in cannons)
        {
            // The saved target index is read from the cannon's var1.
            int padIndex = cannon.bs.buildingSaveData.var1;
            // An index outside the list leaves the cannon's target unset here; with three pads, a
            // saved 3 or -1 is skipped.
            if (landingPads.Count > padIndex && padIndex >= 0)
            {
                cannon.SetTarget(landingPads[padIndex]);
            }
        } 
    }
}
