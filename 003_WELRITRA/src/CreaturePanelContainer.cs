/*
 * Specializes UIContainer for CreaturePanel elements and adds no members.
 */
using UnityEngine;

public class CreaturePanelContainer : UIContainer<CreaturePanel>
{
}
