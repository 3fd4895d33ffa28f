/*
 * Launches the local player toward another island along a projectile spawned from prefab, then
 * lands them when that projectile is gone. Start picks the target: the first landing pad when the
 * game uses landing pads, and otherwise a named marker object on the other island. The cannon is
 * kept yawed toward that target. Launch spawns the projectile, flags the player as airborne and
 * teleports them to the cannon. Each LateUpdate copies the projectile's position and rotation onto
 * the player. Once the projectile becomes null while the cannon is midair, StopFlyingAndLand
 * restores the player's movement.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using NaughtyAttributes;
using Photon.Pun;
using System.Collections;

public class HumanCannon : MonoBehaviour
{
    public ParabolaProjectile prefab;
    private ParabolaProjectile projectile;
    private bool isMidair;
    public static ItemType ITEM_COST
    {
        // Research is checked from highest to lowest, so Tinker_Speed_3 makes the cost Nothing
        // even if the lower research is also done.
        get
        {
            if (Game.current.CheckIfHasResearched(ResearchType.Tinker_Speed_3))
				return ItemType.Nothing;
            else if (Game.current.CheckIfHasResearched(ResearchType.Tinker_Speed_2))
                return ItemType.Black_Powder;
            else
                return ItemType.Gunpowder;
        }
    }
    private Transform target;
    public BuildingScript bs;

    //Landing Pad
    public LandingPad landingPadTarget
	{
		get;
        private set;
	}
    public AudioClip landSnd;

    Vector3 targetWorldPos;

    private int sourceIsland;
    private int destinationIsland;

    void Start()
    {
        // Ghosts and non-game scenes get no target and no onMove subscription.
        if (bs.isGhost || !Scenes.isGameScene) return;

        sourceIsland = bs.gridButton.island;

		if (Main.instance.gameData.hasLandingPads)
		{
            // Keeps an existing pad target. Otherwise it picks index 0 of the pad list, if the
            // list is not empty.
            if (!landingPadTarget && Toolbox.instance.landingPadManager.landingPads.Count > 0)
            {
                SetTarget(Toolbox.instance.landingPadManager.landingPads[0]);
            }
        }
		else
		{
            // A cannon on island 0 aims at the island 1 marker with destination 1. A cannon on any
            // other island aims at the island 0 marker with destination 0.
            if (sourceIsland == 0)
            {
                SetTarget(GameObject.Find("Island1TargetPos*").transform, 1);
            } else
			{
                SetTarget(GameObject.Find("Island0TargetPos*").transform, 0);
            }
        }

        bs.onMove += UpdateRotation;
    }

    public bool CheckIfThisCannonTooNearToTargetLandingPad(LandingPad landingPad)
	{
        // Straight-line world distance. For example, pads 4 units away count as too near, and pads
        // 5 or more units away do not.
        return Vector3.Distance(bs.position, landingPad.bs.position) < 5f;
	}

    void LateUpdate()
    {
        if (projectile != null)
        {
            // The player is not moved by physics while flying; its pose is overwritten each frame
            // from the projectile.
            PlayerManager.LocalPlayerInstance.transform.position = projectile.transform.position;
            PlayerManager.LocalPlayerInstance.transform.rotation = projectile.transform.rotation;
        } else
		{
			// Landing happens once: StopFlyingAndLand clears isMidair.
			if (isMidair)
			{
                StopFlyingAndLand();
            }
        }

        // Re-aims when the target has moved off the last cached aim point, for example when a
        // landing pad is relocated.
        if (landingPadTarget && target.position != targetWorldPos)
        {
            UpdateRotation();
        }
    }

    private void StopFlyingAndLand()
	{
        PlayerManager.LocalPlayerInstance.playerScript.character.isUsingHumanCannon = false;
        PlayerManager.LocalPlayerInstance.playerScript.character.UpdateAbilityToMove();

        isMidair = false;
        // Keeps the yaw and zeroes the pitch and roll left over from the projectile's rotation.
        PlayerManager.LocalPlayerInstance.transform.eulerAngles = new Vector3(0f, PlayerManager.LocalPlayerInstance.transform.eulerAngles.y, 0f);

        if (Main.instance.gameData.hasLandingPads)
            AudioPlayer.PlaySound(landSnd);
    }

    public void SetTarget(LandingPad landingPad)
    {
        this.landingPadTarget = landingPad;
        // Routes to the transform overload, with the destination taken from the pad's island.
        SetTarget(landingPad.transform, landingPad.bs.island);
    }

    void SetTarget(Transform target, int destinationIsland)
    {
        this.target = target;
        this.destinationIsland = destinationIsland;
        // Aims immediately, so the cannon faces a newly chosen target before the next LateUpdate.
        UpdateRotation();
    }
    void UpdateRotation()
    {
        if (this.target != null)
        {
            targetWorldPos = target.position;
            // Example: a target at (10, 5, 0) and a cannon at y = 1 gives an aim point of (10, 1,
            // 0), so the cannon only turns around its vertical axis.
            targetWorldPos.y = transform.position.y; //Dont care about y axis, just need z & x axis
            transform.LookAt(targetWorldPos);
        }
    }

    [NaughtyAttributes.Button]
    public void Launch()
    {
        projectile = Instantiate(prefab, transform.position, transform.rotation);
        projectile.target = target;
        // Level 0 gives a multiplier of 1, and level 2 gives 3.
        projectile.speedMult = bs.level+1;
        isMidair = true;

        PlayerManager.LocalPlayerInstance.playerScript.character.isUsingHumanCannon = true;
        PlayerManager.LocalPlayerInstance.playerScript.Teleport(transform.position);

        StartCoroutine(ActuallyLaunchCR());
    }

    IEnumerator ActuallyLaunchCR()
	{
        // Waits one frame before refreshing movement, moving the player to the destination island
        // and leaving building mode.
        yield return null;
        PlayerManager.LocalPlayerInstance.playerScript.character.UpdateAbilityToMove();
        PlayerManager.LocalPlayerInstance.playerScript.SetIsland(destinationIsland);
        if (BuildingManager.instance.inBuildingMode)
            BuildingManager.instance.ExitBuildingMode();
    }
}
