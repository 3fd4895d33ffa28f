/*
 * Binds the generic UIContainer to RocketPanel, adding no members.
 */
using UnityEngine;

public class RocketPanelContainer : UIContainer<RocketPanel>
{
}
