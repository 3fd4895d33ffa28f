/*
 * Writes the boat's speed values to the debug panel every frame while the player rides with the
 * debug cheat on or with the world boat speed under 100%, and closes the panel otherwise. The
 * first time the panel is shown, the component also hooks the panel's close event. That handler
 * shows a message if the player is still riding.
 */
using UnityEngine;

public class PlayerBoatDebugLogSpeedValues : MonoBehaviour
{
    /// <summary>
    /// Guards AssignDelegates so the close handler is added once per component.
    /// </summary>
    bool hasAssignedDelegates = false;
    void Update()
    {
        if ((Cheats.instance.debugBoatSpeed || Game.current.sandboxData.boatSpeedPercent < 100) && Game.current.isRidingBoat)
        {
            DebugPanel.text = "<color=grey>This panel is showing because you enabled debug boat speed or set Boat Speed to less than 100% in World Settings.\n" +
                "If your boat was moving too fast, please screenshot me these values with boat speed at 95%+</color>" +
                $"\nboatSpd%:{Game.current.sandboxData.boatSpeedPercent}" +
                $"\nuserControl.m_Move:{PlayerBoat.instance.thirdPersonUserControl.m_Move_Public}" +
                $"\nmoveSpeed:{PlayerBoat.instance.thirdPersonCharacter.moveSpeed} (should be '2')" +
                $"\nmoveSpeedMultiplier:{PlayerBoat.instance.thirdPersonCharacter.m_MoveSpeedMultiplier} (should not exceed 2)" +
                $"\nrb.velocity:{PlayerBoat.instance.GetComponent<Rigidbody>().linearVelocity}" +
                $"\nTimeScale:{Time.timeScale} (should be '1')"
                ;

            if (hasAssignedDelegates == false)
            {
                AssignDelegates();
                hasAssignedDelegates = true;
            }
        }
        else
        {
            // Called every frame while the condition is false.
            DebugPanel.Close();
        }
    }

    void AssignDelegates()
    {
        DebugPanel debugPanel = DebugPanel.instance;
        debugPanel.onClose += () => { if (Game.current.isRidingBoat) MessageScript.instance.DisplayMessageWithKey("Cannot do this while riding boat"); };
    }
}
