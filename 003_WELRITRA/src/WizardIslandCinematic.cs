/*
 * Cutscene that raises the wizard tower back to its target height while moving through cameras 17,
 * 18 and 19, then restores the camera, music and blend settings. Start records this object's
 * starting height and, until the save marks the intro as seen, drops it to y 2.91. Editor buttons
 * toggle the tower height, jump ahead one shot, or end the cutscene early.
 */
using Cinemachine;
using System.Collections;
using UnityEngine;

public class WizardIslandCinematic : MonoBehaviour
{
    public Transform wizardTower;
    public AudioSource rumbleAudioSrc;
    private float originalPosY;
    public bool isPlayingCinematic { get; private set; }

    private void Start() {
        
        // Read from this object rather than wizardTower, and used as the tower's rise target.
        originalPosY = transform.position.y;
        if (!Game.current.hasSeenWizardIslandIntroCinematic) {
            transform.position = new Vector3(transform.position.x,2.91f,transform.position.z);
        }
    }

    [NaughtyAttributes.Button]
    public void PlayCinematic()
    {
        StartCoroutine(PlayCinematicCR());
    }

    private IEnumerator PlayCinematicCR()
    {
        CanvasGlobal.instance.letterbox.showBlackBars(false);
        yield return new WaitForSeconds(1);
        isPlayingCinematic = true;
        Toolbox.instance.setCamera(17, true, false);
        MusicPlayer.instance.fadeOutToSilence();
        yield return new WaitForSeconds(3);
        rumbleAudioSrc.enabled = true;
        float targetPosY = originalPosY;
        float towerRiseSpeedY = 3;
        // At 3 units per second, a rise from 2.91 to 20 takes about 5.7 seconds. The last frame
        // can overshoot, and the next line snaps the tower to the target.
        while (wizardTower.position.y < targetPosY)
        {
            wizardTower.position += new Vector3(0, towerRiseSpeedY * Time.deltaTime, 0);
            yield return null;
        }
        wizardTower.position = new Vector3(wizardTower.position.x, targetPosY, wizardTower.position.z);
        rumbleAudioSrc.enabled = false;
        CinemachineBrain cinemachineBrain = Camera.main.GetComponent<CinemachineBrain>();
        // The brain's default blend is saved, set to 4 seconds for the following shots, and put
        // back before the camera reset.
        float defaultBlendTime = cinemachineBrain.m_DefaultBlend.m_Time;
        cinemachineBrain.m_DefaultBlend.m_Time = 4;
        Toolbox.instance.setCamera(18, true, false);
        yield return new WaitForSeconds(5);
        cinemachineBrain.m_DefaultBlend.m_Time = 4;
        Toolbox.instance.setCamera(19, true, false);
        yield return new WaitForSeconds(8);
        cinemachineBrain.m_DefaultBlend.m_Time = defaultBlendTime;
        Toolbox.instance.resetCamera();
        Toolbox.instance.playDefaultMusic(true);
        isPlayingCinematic = false;
    }

    [NaughtyAttributes.Button]
    private void ChangeHeight()
    {
        Vector3 resultingPos = wizardTower.transform.position;
        // Acts as a toggle: a height above 15 counts as raised and drops to 2.91, and any lower
        // height returns to originalPosY.
        if (wizardTower.transform.position.y > 15)
        {
            resultingPos.y = 2.91f;
        }
        else
        {
            resultingPos.y = originalPosY;
        }
        wizardTower.transform.position = resultingPos;
    }
    
    [NaughtyAttributes.Button]
    private void InstantEndShot()
    {
        // Advances one shot, from 17 to 18 or from 18 to 19, and does nothing on any other camera.
        if (Toolbox.instance.currentCam == 17)
        {
            Toolbox.instance.setCamera(18, true, true);
            return;
        }
        if(Toolbox.instance.currentCam == 18) Toolbox.instance.setCamera(19, true, true);
    }
    
    [NaughtyAttributes.Button]
    private void SkipCinematic()
    {
        Toolbox.instance.resetCamera();
        Toolbox.instance.playDefaultMusic(true);
        isPlayingCinematic = false;
    }
}
