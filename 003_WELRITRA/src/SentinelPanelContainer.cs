using UnityEngine;

/// <summary>
/// Typed container that hosts the sentinel panel.
/// </summary>
public class SentinelPanelContainer : UIContainer<SentinelPanel>
{
    
}
