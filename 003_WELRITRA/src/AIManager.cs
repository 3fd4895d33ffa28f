/*
 * Tracks bridge construction toward the chicken island and the lighthouse by checking which
 * GridButton entries in two inspector-assigned arrays have a deck. The counts are recomputed on
 * every read, while chicken-island reachability latches true once every listed bridge has a deck.
 */
using UnityEngine;
using UnityEngine.AI;

public class AIManager : MonoBehaviour
{
    bool _canReachChickenIsland;
    public bool canReachChickenIsland
    {
        get
        {
            // Once true it stays true, even if a deck later becomes null; with an empty array the
            // loop finds nothing missing and this returns true.
            if (_canReachChickenIsland) { return true; }
            // overriding premature logic here to mark it as reachable once all links are established
            foreach (var button in bridgesToChickens)
            {
                if (button.deck == null)
                {
                    return false;
                }
            }
            _canReachChickenIsland = true;
            return true;
        }
    }
    public int numberOfBridgesToLighthouseBuilt
    {
        get
        {
            int val = 0;
            foreach (var button in bridgesToLighthouse)
            {
                if (button.deck != null)
                {
                    val += 1;
                }
            }
            return val;
        }
    }
    public int numberOfBridgesToChickensBuilt
    {
        get
        {
            int val = 0;
            foreach (var button in bridgesToChickens)
            {
                if (button.deck != null)
                {
                    val += 1;
                }
            }
            return val;
        }
    }
    public Transform chickenDeck;
    private NavMeshPath path;
    public GridButton[] bridgesToChickens;
    public GridButton[] bridgesToLighthouse;
}
