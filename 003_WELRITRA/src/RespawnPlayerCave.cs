/*
 * Teleports the local player back to this object's position whenever they fall below a height of
 * -2.
 */
using UnityEngine;

public class RespawnPlayerCave : Singleton<RespawnPlayerCave>
{
    private void Update()
    {
        if (PlayerManager.LocalPlayerInstance.transform.position.y < -2)
        {
            Respawn();
        }
    }

    public void Respawn()
    {
        PlayerManager.LocalPlayerInstance.playerScript.Teleport(transform.position);
    }
}
