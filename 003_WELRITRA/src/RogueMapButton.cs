/*
 * A node on the roguelike map UI. ManualStart binds its click and hover events to the owning
 * RogueMapUI, SetEncounterType picks its icon, and CalculateTravelCosts fills travelCosts and
 * works out whether the trip is affordable and reachable, showing this by tint and transparency.
 * Links between nodes come from the editor-only AssignConnectedBtns.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RogueMapButton : MonoBehaviour
{
    public Encounter encounter;
    public EncounterType encounterType => encounter.encounterType;
    [HideInInspector] public RogueMapUI rogueMap;
    public int arrayIndex { get; private set; }
    public Button button;
    public Image icon;
    public EventTrigger eventTrigger;
    public CanvasGroup canvasGroup;
    public Sprite[] sprites;
    
    public bool canAffordToTravelHere = true;
    public bool canReachHere = true;

    [Header("Travel Cost")] 
    public CostData[] travelCosts = new CostData[0];

    public RogueMapButton[] connectedBtns;

    public int foodCost;
    public int waterCost;
    public int fuelCost;
    public int dangerChance;

    public void ManualStart(RogueMapUI rogueMap, int arrayIndex)
    {
        this.rogueMap = rogueMap;
        this.arrayIndex = arrayIndex;
        
        // The listeners capture this button, so the UI learns which node was clicked or hovered.
        button.onClick.AddListener(delegate { rogueMap.ClickedRogueMapBtn(this); });
        
        EventTrigger eventTrigger = this.eventTrigger;
        EventTrigger.Entry entry = new EventTrigger.Entry{eventID = EventTriggerType.PointerEnter};
        entry.callback.AddListener(delegate (BaseEventData eventData) { rogueMap.OnPointerEnterButton(this); });
        eventTrigger.triggers.Add(entry);
        EventTrigger.Entry entry2 = new EventTrigger.Entry{eventID = EventTriggerType.PointerExit};
        entry2.callback.AddListener(delegate (BaseEventData eventData) { rogueMap.OnPointerExitButton(); });
        eventTrigger.triggers.Add(entry2);
    }

    public void SetEncounterType(Encounter encounter)
    {
        this.encounter = encounter;
        if (encounter.encounterType != EncounterType.None)
        {
            // Sprites are indexed by the enum value; None keeps the current sprite.
            icon.sprite = sprites[(int)encounter.encounterType];
        }
    }

    [ContextMenu("Assign Connected Btns")]
    void AssignConnectedBtns()
    {
        List<RogueMapButton> result = new List<RogueMapButton>();
        foreach (RogueMapButton mapBtn in transform.parent.GetComponentsInChildren<RogueMapButton>())
        {
            // Siblings closer than 400 units count as connected.
            if (Vector3.Distance(mapBtn.transform.position, transform.position) < 400
                && mapBtn != this)
            {
                result.Add(mapBtn);
            }
        }

        connectedBtns = result.ToArray();
    }

    public void CalculateTravelCosts()
    {
        fuelCost = 5; // fuel
        // Integer division: 12 characters gives 12 / 5 = 2, so the food cost is 3.
        foodCost = 1 + Mathf.FloorToInt((CharacterManager.instance.characters.Count / 5)); // crew
        waterCost = 0; // no water cost for now. if we allow player to choose their gear it would make more sense.
        dangerChance = 0;

        if (Boathouse.instance.noTravelCost)
        {
            fuelCost = foodCost = waterCost = dangerChance = 0;
        }
        
        travelCosts = new CostData[]
        {
            new CostData(ItemType.Fuel, fuelCost),
            new CostData(Boathouse.instance.rogueMap.foodItemType, foodCost),
            new CostData(ItemType.Water, waterCost),
        };

        // Any remaining warp makes the trip affordable whatever the items; unaffordable nodes are
        // tinted red.
        canAffordToTravelHere = Game.current.warpsLeft > 0 ||
                                Boathouse.instance.rogueBoat.inventory.CheckIfHasItems(
                                    travelCosts);
        button.image.color = icon.color = canAffordToTravelHere ? Color.white : Color.red;
            
        // Reachable only when linked from the current node; other nodes fade to 30% alpha.
        if (Boathouse.instance.rogueMapUI.currentBtn.connectedBtns.Contains(this))
        {
            canReachHere = true;
            canvasGroup.alpha = 1;
        }
        else
        {
            canReachHere = false;
            canvasGroup.alpha = 0.3f;
        }
    }
}
