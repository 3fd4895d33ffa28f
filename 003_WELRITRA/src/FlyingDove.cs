/*
 * Lets the player ride a flying bird. Fly switches between riding and standing, reparents the
 * player under the dove, and adjusts the animation, camera distance and stop button. While the
 * bird moves, Update appends its position and rotation each frame to two public lists that are
 * emptied whenever a flight begins, and it clamps the bird to the map rectangle. The stop button's
 * canvas group, cached in Start, fades out during movement and back in while the bird is still.
 */
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;

public class FlyingDove : Singleton<FlyingDove>
{
    public GameObject flyingDove;
    public GameObject staticBirdToHideWhenFlying;
    public KewiSkin kewiSkin;
    public WASDMovement wasdMovement;
    public Transform playerParentContainer;
    public MapBounds mapBounds;
    public bool isFlying;

    /// <summary>
    /// Dove position at take-off; landing puts the dove back here.
    /// </summary>
    private Vector3 previousPosition;
    public List<Vector3> lastKnownPositions = new List<Vector3>();
    public List<Quaternion> lastKnownRotations = new List<Quaternion>();

    private CanvasGroup stopFlyingBirdButton;

    private void Start()
    {
        stopFlyingBirdButton = Toolbox.instance.uiManager.stopFlyingBirdButton.GetComponent<CanvasGroup>();
    }

    private void Update()
    {
        if (wasdMovement.isMoving)
        {
            lastKnownPositions.Add(flyingDove.transform.position);
            lastKnownRotations.Add(flyingDove.transform.rotation);

            // Changes alpha by 4 units per second, so a fully visible button fades out after a
            // quarter second of continuous movement.
            stopFlyingBirdButton.alpha -= Time.deltaTime * 4;

            // The map is a rectangle centered on mapBounds, with half-widths xLength/2 and
            // zLength/2. Each axis side is clamped separately and each hit shows the water
            // message. Example: with center x 0 and xLength 100, x 55 is clamped to 50.
            if (flyingDove.transform.position.x > mapBounds.transform.position.x + mapBounds.xLength/2)
            {
                flyingDove.transform.position = new Vector3(mapBounds.transform.position.x + mapBounds.xLength / 2, flyingDove.transform.position.y, flyingDove.transform.position.z);
                MapBoundsWall.DisplayWaterTooDeepMessage();
            }
            if (flyingDove.transform.position.x < mapBounds.transform.position.x - mapBounds.xLength / 2)
            {
                flyingDove.transform.position = new Vector3(mapBounds.transform.position.x - mapBounds.xLength / 2, flyingDove.transform.position.y, flyingDove.transform.position.z);
                MapBoundsWall.DisplayWaterTooDeepMessage();
            }
            if (flyingDove.transform.position.z > mapBounds.transform.position.z + mapBounds.zLength / 2)
            {
                flyingDove.transform.position = new Vector3(flyingDove.transform.position.x, flyingDove.transform.position.y, mapBounds.transform.position.z + mapBounds.zLength / 2);
                MapBoundsWall.DisplayWaterTooDeepMessage();
            }
            if (flyingDove.transform.position.z < mapBounds.transform.position.z - mapBounds.zLength / 2)
            {
                flyingDove.transform.position = new Vector3(flyingDove.transform.position.x, flyingDove.transform.position.y, mapBounds.transform.position.z - mapBounds.zLength / 2);
                MapBoundsWall.DisplayWaterTooDeepMessage();
            }
        }
        else
        {
            stopFlyingBirdButton.alpha += Time.deltaTime * 4;
        }
    }


    [NaughtyAttributes.Button]
    private void FlyNow()
    {
        // Editor button that toggles the current flight state.
        Fly(!isFlying);
    }

    public void Fly(bool isFlying)
    {
        // Take-off can be refused in two ways: silently while the player is busy, or with a popup
        // when the highest engine boat index owned is below 1. Landing is never refused.
        if (isFlying && Toolbox.instance.player.character.isPlayerDoingSomethingFunny)
        {
            return;
        }
        if (isFlying && PlayerBoat.instance.GetHighestEngineBoatIndexOwned() < 1)
        {
            PopupBox.instance.OpenPopup(66);
            return;
        }
        this.isFlying = isFlying;
        flyingDove.SetActive(isFlying);
        staticBirdToHideWhenFlying.SetActive(!isFlying);
        // The player follows the dove as a child while flying and is detached to the scene root on
        // landing.
        Toolbox.instance.player.transform.SetParent(isFlying ? playerParentContainer : null);
        if (isFlying)
        {
            previousPosition = flyingDove.transform.position;
            // A zeroed local transform seats the player exactly at the container's origin.
            Toolbox.instance.player.transform.localPosition = Vector3.zero;
            Toolbox.instance.player.transform.localRotation = Quaternion.identity;
            Toolbox.instance.player.character.animator.Play("WaterSlide", -1, 0f);
            Toolbox.instance.mouseOrbitImproved.maxDistanceAway = 0.5f;
            Toolbox.instance.uiManager.stopFlyingBirdButton.gameObject.SetActive(true);

            lastKnownPositions = new List<Vector3>();
            lastKnownRotations = new List<Quaternion>();
        }
        else
        {
            flyingDove.transform.position = previousPosition;
            Toolbox.instance.player.character.animator.Play("Grounded", -1, 0f);
            // Keeps only the yaw, so the player stands upright after any tilt inherited while
            // riding.
            Toolbox.instance.player.transform.eulerAngles = new Vector3(0, Toolbox.instance.player.transform.eulerAngles.y, 0);
            Toolbox.instance.mouseOrbitImproved.maxDistanceAway = 0;
            Toolbox.instance.uiManager.stopFlyingBirdButton.gameObject.SetActive(false);
        }
        // Called in both directions so the player's movement permissions match the new flight
        // state.
        Toolbox.instance.player.character.UpdateAbilityToMove();


        if (isFlying)
        {
            // Granted on every take-off that passes the checks above.
            AchievementManager.instance.GainAchievement(AchievementType.RideMotherKewi);
        }
    }
}
