using UnityEngine;

/// <summary>
/// Typed container that hosts the rewards panel.
/// </summary>
public class RewardsPanelContainer : UIContainer<RewardsPanel>
{
    
}
