/*
 * Island holds its name, the item it yields, the resources left and the planes assigned to it, and
 * it drives a hover panel and selection on AirUI. OnMouseHover sets a flag and shows the shared
 * hover panel. While the flag is set, LateUpdate moves that panel above the island and rewrites
 * its text every frame. OnMouseExitHover clears the flag and hides the panel. OnClicked passes the
 * island to AirUI.SelectIsland.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Profiling;

public class Island : MonoBehaviour
{
    // The colony's island numbers (as in IslandType): Home is the base island, the rest come
    // after the IslandType values.
    public const int Home = (int)IslandType.DefaultBase;
    public const int Olympus = 11;
    public const int Turtle_Island = 12;
    public const int Stairship = 13;
    public const int Iron_Horse_Fort = 14;
    public const int Statue_Island = 15;

    public string islandName = "Cotton Island";
    public ItemData itemData;
    public int resourcesLeft = 20;

    public List<Plane> planesAssignedToThisIsland = new(); //List of planes assigned to this island

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Set by OnMouseHover and cleared by OnMouseExitHover. LateUpdate only touches the panel while
    /// this is true.
    /// </summary>
    bool isMouseOverIsland;
    void LateUpdate() 
    {
        if (isMouseOverIsland)
        {
            // The point one world unit above the island is turned into screen pixels, because the
            // hover panel is a UI element.
            AirUI.instance.islandHoverPanel.transform.position = Camera.main.WorldToScreenPoint(transform.position + new Vector3(0f, 1f, 0f));
            // For the defaults this reads "Cotton Island", a line break, then whatever
            // Item.GetSprite returns for the item, a space and 20. Planes lower resourcesLeft as
            // they collect, so the count updates live.
            AirUI.instance.islandHoverPanel.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = islandName + string.Format("\n{0} {1}", Item.GetSprite(itemData.itemType), resourcesLeft);
        }
    }

    public void OnMouseHover()
    {
        isMouseOverIsland = true;
        // One hover panel is shared by all islands, so leaving any island hides it.
        AirUI.instance.islandHoverPanel.SetActive(true);
    }

    public void OnMouseExitHover()
    {
        isMouseOverIsland = false;
        AirUI.instance.islandHoverPanel.SetActive(false);
    }

    public void OnClicked()
    {
        print("Select " + name);
        AirUI.instance.SelectIsland(this);
    }

    public const int DefaultBase = 0;
    public const int Bird_Island = 1;
    public const int Cow_Island = 2;
    public const int Astro_Island = 3;
    public const int Wizard_Island = 4;
    public const int Polar_Bear_Island = 5;
    public const int Cabin = 6;
    public const int Fishing_Village = 7;
    public const int Moon_Bunny_Island = 8;
    public const int Krexel_Island = 9;
}
