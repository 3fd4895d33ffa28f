/*
 * Hosts the fishing panel with default container behaviour.
 */
using UnityEngine;

public class FishingUIContainer : UIContainer<FishingUI>
{
    
}
