using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Container that exposes JournalPanel through the generic UIContainer.
/// </summary>
public class JournalPanelContainer : UIContainer<JournalPanel>
{
    // No need to add anything here, since it solely act's as an empty container
    // to hold the JournalPanel type instead of having to specifically invoke 
    // the JournalPanel on UIManager
    
}
