/*
 * Watches a character walking toward a destination and, if its navigation agent stays nearly still
 * for five continuous seconds on the home island, teleports it there. Any frame that breaks the
 * stuck conditions resets the timer.
 */
using UnityEngine;

public class UnstuckCharacterAutomatically : MonoBehaviour
{
    public Character character;

    /// <summary>
    /// Seconds of continuous stillness while heading somewhere. It is cleared on teleport and on
    /// every frame the conditions fail.
    /// </summary>
    float durationStuck;

    void Reset()
    {
        character = GetComponent<Character>();
    }

    bool isWalkingSomewhere
    {
        get
        {
            return character != null && character.agentAi != null && (character.agentAi.state == CharState.Walking || character.agentAi.state == CharState.GoingToTakeFood || character.agentAi.state == CharState.GoingToDiningTableToEat || character.agentAi.state == CharState.GoingToTankOrBarOrSnack || character.agentAi.state == CharState.MovingToAssignedBuilding);
        }
    }

    bool isAnUnpoweredBot
    {
        get
        {
            return character != null && character.isBot && character.agentAi.isBotPoweredDownDueToNoPoweredAiHub;
        }
    }

    void Update()
    {
        // Without a character or its AI the component switches itself off, which also keeps the
        // properties below from reading a missing agentAi.
        if (character == null || character.agentAi == null)
        {
            enabled = false;
            return;
        }
        if (isWalkingSomewhere && !character.isInteracting && character.agentAi.currentDestination != null)
        {

            // A squared speed of 0.01 means under 0.1 units per second. Characters using a
            // teleporter and powered-down bots are never counted as stuck.
            if (character.agent.velocity.sqrMagnitude <= 0.01f && !character.isUsingTeleporter && Main.instance.gameData.teleportStuckNpcsAutomatically && !isAnUnpoweredBot)
            {
                //settler is stuck!!! hes not moving but hes still heading somewhere
                    durationStuck += Time.deltaTime;

                    // Off the home island the timer keeps growing but no teleport happens.
                    if (durationStuck >= 5f && character.agentAi.currentDestination.island == character.island && character.agentAi.currentDestination.island == Island.Home)
                    {
                        durationStuck = 0;
                        character.Teleport(character.agentAi.currentDestinationPosition);
                        if (Application.isEditor)
                        {
                            Debug.LogWarning("Settler was stuck for 5 seconds. Teleporting them to destination!", this.gameObject);
                        }
                    }


            }
            else
            {
                durationStuck = 0;
            }
        }
        else
        {
            durationStuck = 0;
        }
    }
}
