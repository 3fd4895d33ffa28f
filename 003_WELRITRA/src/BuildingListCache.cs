/*
 * Indexes placed buildings and decks by rounded grid position for fast lookup, with separate
 * dictionaries for ground and air. Air entries use positions local to the air buildings root, and
 * lookups convert world points into that space before building the key. Remove recomputes keys
 * rather than storing them, so it must see the same position, footprint and air state that Add
 * saw. Initialize seeds the deck dictionaries from the manager's world decks.
 */
using NaughtyAttributes;
using System.Collections.Generic;
using UnityEngine;


public class BuildingListCache : MonoBehaviour
{
    public BuildingManager buildingManager;

    /// <summary>
    /// Lookups send any height outside 8 to 90 to these ground dictionaries, so underwater and
    /// space positions share them with land.
    /// </summary>
    public Dictionary<Vector3Int, BuildingScript> buildingCacheList = new Dictionary<Vector3Int, BuildingScript>();
    public Dictionary<Vector3Int, Deck> deckCacheList = new Dictionary<Vector3Int, Deck>();

    public Dictionary<Vector3Int, BuildingScript> buildingCacheListAir = new Dictionary<Vector3Int, BuildingScript>();
    public Dictionary<Vector3Int, Deck> deckCacheListAir = new Dictionary<Vector3Int, Deck>();

    public const int MULTIPLIER_FOR_Y_POSITION_COMPARISON_CHECKS = 10;


    public void Initialize()
    {
        foreach (var deck in buildingManager.worldDecks)
        {
            buildingManager.buildingListCache.AddDeck(deck);
        }
    }

    public void Add(BuildingScript bs)
    {
        // Decks passed here are rerouted to the deck dictionaries with a warning, so callers can
        // hand over any building.
        if (bs.data.isDeck)
        {
            AddDeck(bs.deck);
            Debug.LogWarning("Trying to add a deck to buildingCache. It should add to deckCache instead.");
            return;
        }

        // The dictionary and the position source are chosen together: air buildings use
        // transform.localPosition or gridLocalPositions, ground buildings use position or
        // gridPositions.
        Dictionary<Vector3Int, BuildingScript> cache = bs.isInAir ? buildingCacheListAir : buildingCacheList;

        //Check if just 1x1 square building
        if (bs.data.size.x == 1 && bs.data.size.y == 1)
        {
            Vector3 pos = bs.isInAir ? bs.transform.localPosition : bs.position;

            // On a duplicate key the error is logged and the existing entry kept, so the first
            // building registered on a tile stays in the cache.
            if (cache.ContainsKey(WorldPositionToKey(pos)))
            {
                Debug.LogError(bs.name + ":This key '" + pos.ToString() + "'already exists in dictionary as a duplicate entry.", bs.gameObject);
            }
            else
            {
                cache.Add(WorldPositionToKey(pos), bs);
            }
        }
        else
        {
            Vector3[] posList = bs.isInAir ? bs.gridLocalPositions : bs.gridPositions;

            //Multiple tile building. eg: 2x3 
            foreach (var pos in posList)
            {
                // Each tile is checked separately, so a footprint overlapping an occupied tile
                // still registers its free tiles.
                if (cache.ContainsKey(WorldPositionToKey(pos)))
                {
                    Debug.LogError(bs.name + ":This key '" + pos.ToString() + "'already exists in dictionary as a duplicate entry.", bs.gameObject);
                    continue;
                }
                else
                {
                    cache.Add(WorldPositionToKey(pos), bs);
                }
            }
        }
    }

    public void Remove(BuildingScript bs)
    {
        if (bs.data.isDeck)
        {
            RemoveDeck(bs.deck);
            Debug.LogWarning("Trying to remove a deck from buildingCache. It should remove from deckCache instead.");
            return;
        }

        Dictionary<Vector3Int, BuildingScript> cache = bs.isInAir ? buildingCacheListAir : buildingCacheList;

        //Check if just 1x1 square building
        if (bs.data.size.x == 1 && bs.data.size.y == 1)
        {
            Vector3 pos = bs.isInAir ? bs.transform.localPosition : bs.position;
            // Removal deletes whatever is stored at the key without checking that it belongs to
            // bs.
            cache.Remove(WorldPositionToKey(pos));
        }
        else
        {
            Vector3[] posList = bs.isInAir ? bs.gridLocalPositions : bs.gridPositions;

            //Multiple tile building. eg: 2x3 
            foreach (var pos in posList)
            {
                cache.Remove(WorldPositionToKey(pos));
            }
        }
    }

    /// <summary>
    /// Y is scaled by 10 before rounding so heights a tenth apart get different keys: 16.5 and
    /// 16.511 both become 165, while 16.4 becomes 164. X and z round to whole units.
    /// </summary>
    Vector3Int WorldPositionToKey(Vector3 worldPosition)
    {
        //Got some errors where apparently theres an extra decimal place (16.511f) so am using roundtoint
        return new Vector3Int(Mathf.RoundToInt(worldPosition.x), Mathf.RoundToInt(worldPosition.y * MULTIPLIER_FOR_Y_POSITION_COMPARISON_CHECKS), Mathf.RoundToInt(worldPosition.z));
    }

    public BuildingScript GetBuildingAtPosition(Vector3 worldPos)
    {
        // This is the same band as BuildingEntity.isInAir, so y exactly 8 counts as air and y
        // exactly 90 does not.
        bool isInAir = worldPos.y >= 8 && worldPos.y < 90;

        //Convert world pos to local pos if in air
        Vector3 localPos = (isInAir ? Air.instance.airBuildings.transform.InverseTransformPoint(worldPos) : worldPos);

        //Get list
        Dictionary<Vector3Int, BuildingScript> cacheList = isInAir ? buildingCacheListAir : buildingCacheList;

        BuildingScript result = null;
        // TryGetValue leaves result null when no building covers the tile.
        cacheList.TryGetValue(WorldPositionToKey(localPos), out result);

        return result;
    }

    public Deck GetDeckAtPosition(Vector3 worldPos)
    {
        bool isInAir = worldPos.y >= 8 && worldPos.y < 90;

        //Convert world pos to local pos if in air
        Vector3 localPos = (isInAir ? Air.instance.airBuildings.transform.InverseTransformPoint(worldPos) : worldPos);

        //Get list
        Dictionary<Vector3Int, Deck> cacheList = isInAir ? deckCacheListAir : deckCacheList;

        Deck result = null;
        cacheList.TryGetValue(WorldPositionToKey(localPos), out result);

        return result;
    }

    /// <summary>
    /// A deck takes one key at its own position, whatever its footprint.
    /// </summary>
    public void AddDeck(Deck deck)
    {
        Dictionary<Vector3Int, Deck> cache = deck.isInAir ? deckCacheListAir : deckCacheList;
        // Ground decks are keyed from transform.position, not from a stored position field.
        Vector3 pos = deck.isInAir ? deck.transform.localPosition : deck.transform.position;

        if (cache.ContainsKey(WorldPositionToKey(pos)))
        {
            Debug.LogError(deck.name + ":This key '" + pos.ToString() + "'already exists in dictionary as a duplicate entry.", deck.gameObject);
        }
        else
        {
            cache.Add(WorldPositionToKey(pos), deck);
        }
    }

    public void RemoveDeck(Deck deck)
    {
        Dictionary<Vector3Int, Deck> cache = deck.isInAir ? deckCacheListAir : deckCacheList;
        Vector3 pos = deck.isInAir ? deck.transform.localPosition : deck.transform.position;

        cache.Remove(WorldPositionToKey(pos));
    }


    #region Debug Methods
    /// <summary>
    /// Lists ground buildings only, skipping those built by default as well as debris, wreckage and
    /// ore or mineral patches.
    /// </summary>
    [Button]
    void PrintBuildingList()
    {
        string result = "";

        foreach (var kvp in buildingCacheList)
        {
            if (kvp.Value.isBuiltByDefault ||
                kvp.Value.buildingType == BuildingType.Underwater_Debris ||
                kvp.Value.buildingType == BuildingType.Underwater_Debris ||
                kvp.Value.buildingType == BuildingType.Hard_Debris ||
                kvp.Value.buildingType == BuildingType.Underwater_Wreckage ||
                kvp.Value.buildingType == BuildingType.Iron_Ore_Patch ||
                kvp.Value.buildingType == BuildingType.Mineral_Patch ||
                kvp.Value.buildingType == BuildingType.Uranium_Ore_Patch)
            {
                //Dont care about default stuff atm. Mainly debugging ground buildings
                continue;
            }

            result += kvp.Value.name + ":" + kvp.Key.ToString() + "\n";
        }

        Debug.Log(result);
    }

    [Button]
    void PrintDeckList()
    {
        string result = "";

        foreach (var kvp in deckCacheList)
        {
            result += kvp.Value.name + ":" + kvp.Key.ToString() + "\n";
        }

        Debug.Log(result);
    }

    [Button]
    void PrintAirDeckList()
    {
        string result = "";

        foreach (var kvp in deckCacheListAir)
        {
            result += kvp.Value.name + ":" + kvp.Key.ToString() + "\n";
        }

        Debug.Log(result);

        result = "";

        // Air buildings are logged as a second message after air decks.
        foreach (var kvp in buildingCacheListAir)
        {
            result += kvp.Value.name + ":" + kvp.Key.ToString() + "\n";
        }

        Debug.Log(result);
    }

    [Button]
    void GetAirDeck()
    {
        Vector3 pos = new Vector3(-1, 0, -2);
        // Builds a world point one unit along -right and two units along -forward of the air
        // root's axes, then resolves it through the normal lookup. pos.y is unused.
        Deck deck = GetDeckAtPosition(Air.instance.airBuildings.transform.position + Air.instance.airBuildings.transform.right * pos.x + Air.instance.airBuildings.transform.forward * pos.z);

        Debug.Log(deck == null ? "null" : deck.name);
    }
    #endregion
}
