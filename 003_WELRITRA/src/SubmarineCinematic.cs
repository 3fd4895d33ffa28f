/*
 * Plays a cutscene in which the land submarine model slides and scales toward the underwater
 * submarine's first child. The player is moved to the sea once the camera dips below y -1. The
 * player is hidden at the start and shown again at the end, and the land model is then put back
 * where it began. isPlayingCinematic is true from the start of the coroutine until its last line.
 */
using Cinemachine;
using System.Collections;
using UnityEngine;

public class SubmarineCinematic : MonoBehaviour
{
    public Transform landSubmarine;
    
    /// <summary>
    /// Evaluated on every access, so the lerp target follows the underwater submarine's current
    /// position even after the teleport.
    /// </summary>
    private Vector3 submarineSeaPosition => Toolbox.instance.underwater.underwaterGroupPrefab.submarineUnderwater.transform.GetChild(0).position;
    private Vector3 submarineLandPosition;
    private Vector3 submarineDefaultScale;
    private CinemachineVirtualCamera underwaterVCam;
    public bool lookAtWreckage = true;
    public bool playOnStart = false;
    public bool isPlayingCinematic { get; private set; }

    private void Start() {
        if (playOnStart) {
            // Auto-played runs start after 0.1 seconds and use the short 0.4-second travel below.
            Invoke(nameof(Play), 0.1f);
        }
    }

    [NaughtyAttributes.Button]
    public void Play()
    {
        StartCoroutine(PlayCR());
    }

    private IEnumerator PlayCR()
    {
        isPlayingCinematic = true;
        Toolbox.instance.setCamera(3,true,false);
        underwaterVCam = Toolbox.instance.vcams[3];
        underwaterVCam.GetComponent<OrbitCM>().SetBias(-130);
        underwaterVCam.GetComponent<OrbitCM>().orbitSpeed = 5;
        // The model is detached from its parent, and its world position and scale are stored so
        // they can be restored afterward.
        landSubmarine.SetParent(null);
        submarineLandPosition = landSubmarine.position;
        submarineDefaultScale = landSubmarine.localScale;
        Toolbox.instance.player.character.HidePlayer();
        Toolbox.instance.player.character.UpdateAbilityToMove();
        yield return new WaitForSeconds(2);
        float elapsed = 0;
        Vector3 finalScale = Toolbox.instance.underwater.underwaterGroupPrefab.submarineUnderwater.transform.GetChild(0).localScale;
        // Defaults to this object, so the later SetActive(true) has a target even if no teleport
        // happened.
        GameObject underwaterSubmarine = gameObject;
        float submarineTravelDuration = (playOnStart) ? 0.4f : 4f;
        // elapsed grows by deltaTime divided by the travel time, so a 4-second trip at 60 fps
        // takes about 240 frames. Vector3.Lerp clamps its factor, so a final step past 1 lands
        // exactly on the target.
        while (elapsed < 1)
        {
            elapsed += Time.deltaTime / submarineTravelDuration;
            landSubmarine.position = Vector3.Lerp(submarineLandPosition, submarineSeaPosition, elapsed);
            landSubmarine.localScale = Vector3.Lerp(submarineDefaultScale, finalScale, elapsed);
            // Teleports once the camera is below y -1 while the character is not yet flagged
            // underwater, and keeps the underwater submarine and the pier hidden for the rest of
            // the travel.
            if (Camera.main.transform.position.y < -1 && !Toolbox.instance.player.character.isUnderwater)
            {
                Toolbox.instance.underwater.TeleportBetweenLandAndSea();
                underwaterSubmarine = Toolbox.instance.underwater.underwaterGroup.submarineUnderwater;
                underwaterSubmarine.SetActive(false);
                Toolbox.instance.buildPierButton.pier.SetActive(false);
            }
            yield return null;
        }
        yield return new WaitForSeconds(1);
        // Camera 0 takes the underwater camera's pose, and the orbit is centred on the player at
        // zoom 6 and angles 45 and 30.
        SetDefaultCameraToSubmarineVcamPositionAndRotation();
        Toolbox.instance.buildPierButton.pier.SetActive(true);
        if (lookAtWreckage)
        {
            yield return new WaitForSeconds(1);
            Toolbox.instance.setCamera(20, true, false);
        }
        else
        {
            Toolbox.instance.resetCamera();
            Toolbox.instance.player.character.ShowPlayer();
            Toolbox.instance.player.character.UpdateAbilityToMove();
        }
        // Waits one default camera blend before restoring the model, so the model is put back only
        // after that blend time has passed.
        float cameraBlendTimeSec = Camera.main.GetComponent<CinemachineBrain>().m_DefaultBlend.BlendTime;
        yield return new WaitForSeconds(cameraBlendTimeSec);
        landSubmarine.position = submarineLandPosition;
        landSubmarine.localScale = submarineDefaultScale;
        underwaterSubmarine.SetActive(true);
        // With lookAtWreckage, the player stays hidden 4 more seconds; otherwise control was
        // already returned above.
        if (lookAtWreckage)
        {
            yield return new WaitForSeconds(4);
            Toolbox.instance.resetCamera();
            Toolbox.instance.player.character.ShowPlayer();
            Toolbox.instance.player.character.UpdateAbilityToMove();
        }
        isPlayingCinematic = false;
    }

    private void SetDefaultCameraToSubmarineVcamPositionAndRotation()
    {
        Toolbox.instance.vcams[0].transform.position = underwaterVCam.transform.position;
        Toolbox.instance.vcams[0].transform.rotation = underwaterVCam.transform.rotation;
        Toolbox.instance.mouseOrbitImproved.followTarget.transform.position = Toolbox.instance.player.transform.position;
        Toolbox.instance.mouseOrbitImproved.SetZoomDistanceInstantly(6);
        Toolbox.instance.mouseOrbitImproved.SetXY(45, 30);
    }
}
