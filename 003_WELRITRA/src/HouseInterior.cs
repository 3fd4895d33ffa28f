/*
 * Moves the local player into this interior and back out, and sets up the floor and extension
 * visuals to match the house being entered. TeleportIntoHouse stores the house's size, caches the
 * cameras on its first call, hides the UI camera, activates this object and saves the player's
 * position before teleporting them to spawnPos. A short coroutine then sets
 * hasStayedInHouseAtLeastAbit, which exit triggers check before they act. TeleportOutOfHouse
 * restores the saved position and leaves deactivation to a coroutine at the end of the frame, so
 * TeleportIntoHouse must have run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HouseInterior : MonoBehaviour
{

    public Transform spawnPos;
    /// <summary>
    /// Set on each entry and used by TeleportOutOfHouse as the return point.
    /// </summary>
    private Vector3 playerPrevPos;
    public bool isPlayerInHouse;
    /// <summary>
    /// False for the first 0.02 seconds after each entry, so an exit trigger cannot send the player
    /// straight back out.
    /// </summary>
    public bool hasStayedInHouseAtLeastAbit;

    MouseOrbitImproved mainCamera;
    Cinemachine.CinemachineVirtualCamera vcam0;
    Camera uiCamera;

    [Header("Visuals for Floors"), SerializeField] public Transform roof, rightSideWall;
    [SerializeField] public GameObject objHiddenIfHasSecondFloor, objHiddenIfHasThirdFloor;
    [SerializeField] public GameObject objShownIfSecondFloor, objShownIfThirdFloor, objShownIfGotSecondFloorOrExtension1;
    [SerializeField] public GameObject[] extensionAreas1, extensionAreas2;
    [Header("Read Only - Auto assigned when enter house")]
    [SerializeField, Range(0, 2)] public int houseHeight;
    [SerializeField] public bool hasExtensionArea1;
    [SerializeField] public bool hasExtensionArea2;


    /// <summary>
    /// Editor button that previews the visuals using the values currently set in the inspector.
    /// </summary>
    [NaughtyAttributes.Button] void TestUpdateVisuals()
	{
        UpdateVisuals();
	}

    public void TeleportIntoHouse(int houseHeight, bool hasExtensionArea1, bool hasExtensionArea2)
	{
        isPlayerInHouse = true;
        hasStayedInHouseAtLeastAbit = false;

        this.houseHeight = houseHeight;
        this.hasExtensionArea1 = hasExtensionArea1;
        this.hasExtensionArea2 = hasExtensionArea2;

		// The cameras are looked up only once. Later entries reuse the cached references.
		if (mainCamera == null)
		{
            vcam0 = Toolbox.instance.vcams[0];
            mainCamera = vcam0.GetComponent<MouseOrbitImproved>();
            uiCamera = Toolbox.instance.camera.transform.Find("UI Camera").GetComponent<Camera>();
		}
        uiCamera.enabled = !isPlayerInHouse;

        // The object is activated before StartCoroutine below because Unity cannot start a
        // coroutine on an inactive GameObject.
        gameObject.SetActive(isPlayerInHouse);
        playerPrevPos = Toolbox.instance.player.transform.position;
        Toolbox.instance.player.Teleport(spawnPos.position);
        Toolbox.instance.UpdateCanvasEnabled();
        CanvasGlobal.instance.BlockAllMouseClicks();



        StartCoroutine(AllowPlayerToExitHouseCR());


        UpdateVisuals();
    }

    void UpdateVisuals()
	{
        //Update roof
        objShownIfSecondFloor.SetActive(houseHeight >= 1);
        objShownIfThirdFloor.SetActive(houseHeight >= 2);
        if (objHiddenIfHasSecondFloor) objHiddenIfHasSecondFloor.SetActive(houseHeight < 1);
        if (objHiddenIfHasThirdFloor) objHiddenIfHasThirdFloor.SetActive(houseHeight < 2);

        //Update rightside wall
        float rightWallZ = -2.5f;
        if (hasExtensionArea1) rightWallZ -= 1;
        if (hasExtensionArea2) rightWallZ -= 1;
        bool hasExtensionArea1OrSecondFloor = hasExtensionArea1 || houseHeight >= 1;
        // Without extension 1 or a second floor, the wall moves 1 unit toward positive Z.
        if (!hasExtensionArea1OrSecondFloor) rightWallZ += 1;
        foreach (var obj in extensionAreas1)
            obj.SetActive(hasExtensionArea1);
        foreach (var obj in extensionAreas2)
            obj.SetActive(hasExtensionArea2);
        objShownIfGotSecondFloorOrExtension1.SetActive(hasExtensionArea1OrSecondFloor);
        // Writes a world-space position, keeping the current X and Y.
        rightSideWall.transform.position = new Vector3(rightSideWall.position.x, rightSideWall.position.y, rightWallZ);
    }

    public void TeleportOutOfHouse()
	{
        isPlayerInHouse = false;
        // Requires a prior TeleportIntoHouse, since that call caches uiCamera and mainCamera and
        // sets playerPrevPos.
        Toolbox.instance.player.Teleport(playerPrevPos);
        // The object is not deactivated here, because the coroutine that does it must start while
        // the object is still active.
        StartCoroutine(ResetToDefaultBlendCR());
        uiCamera.enabled = !isPlayerInHouse;
        Toolbox.instance.UpdateCanvasEnabled();
        CanvasGlobal.instance.UnblockAllMouseClicks();
    }

    IEnumerator AllowPlayerToExitHouseCR()
	{
        yield return new WaitForSeconds(0.02f);
        hasStayedInHouseAtLeastAbit = true;
        // Snaps the orbit camera to its target after the teleport.
        mainCamera.InstantlyTeleportToTarget();
    }

    IEnumerator ResetToDefaultBlendCR()
    {
        yield return new WaitForEndOfFrame();
        mainCamera.InstantlyTeleportToTarget();
        // Runs after the frame ends. isPlayerInHouse is false by now, so this hides the interior.
        gameObject.SetActive(isPlayerInHouse);
    }
}
