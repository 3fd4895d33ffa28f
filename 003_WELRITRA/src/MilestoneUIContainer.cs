/*
 * Hosts the milestone panel with default container behaviour.
 */
using UnityEngine;

public class MilestoneUIContainer : UIContainer<MilestoneUI>
{
    
}
