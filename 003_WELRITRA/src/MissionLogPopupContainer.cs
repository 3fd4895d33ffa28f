/*
 * Binds the generic UIContainer to MissionLogPopup, adding no members.
 */
using UnityEngine;

public class MissionLogPopupContainer : UIContainer<MissionLogPopup>
{
}
