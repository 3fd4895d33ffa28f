/*
 * Hosts the death panel; clicking the dimmed background does not close it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeathPanelContainer : UIContainer<DeathPanel>
{
    public override bool canBeClosedByClickingOnBlackTransBg => false;
}
