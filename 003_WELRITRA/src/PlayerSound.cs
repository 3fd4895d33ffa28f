/*
 * Holds inspector-assigned harvest and mining sound clip arrays.
 */
using UnityEngine;

public class PlayerSound : MonoBehaviour
{
    public AudioClip[] harvestSnds;
    public AudioClip[] miningSnds;
    
    public void HarvestSnd()
    {
    }
}
