using System.Collections;
using UnityEngine;

public class OnTriggerEnterShowMissionLog : MonoBehaviour
{
    public Transform chairPos;
    public MissionLogPopupContainer missionLogPopupContainer;
    public GameObject hudScreenVisuals;
    bool hasAddedDelegate;
    float timeClosedMissionLog;

    void Start()
    {
        if (missionLogPopupContainer == null)
        {
            missionLogPopupContainer = UIManager.instance.missionLogPopupContainer;
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Ignores a trigger entry within 0.1 s of the log closing, so standing up from the
            // chair does not reopen the log straight away.
            if (Time.time - timeClosedMissionLog > 0.1f) //had to close object twice before to use it normally, because of this code
            {
                Character character = other.GetComponent<Character>();
                if (character.isLocalPlayer)
                {
                    StartCoroutine(OpenMissionLogPopupCR());

                    character.TryToSitOnChair(chairPos);
                }
            }
        }
    }

    /// <summary>
    /// The order matters: the HUD appears at 0.15 s and the log opens at 0.5 s. Opening the log
    /// last keeps the Escape key that was just pressed from closing it again.
    /// </summary>
    IEnumerator OpenMissionLogPopupCR()
    {
        yield return new WaitForSeconds(0.15f);  //had to close object twice before to use it normally, because of the Input.GetButtonDown("Escape") in mission log's Update()
        hudScreenVisuals.SetActive(true);
        yield return new WaitForSeconds(0.35f);
        missionLogPopupContainer.Open(); //has to happen last because of the above Input.GetButtonDown("Escape") being in it

        // The close callback is added only once per component, so closing the log does not call
        // StopSittingOnChair more than once.
        if (!hasAddedDelegate)
        {
            //Add delegate
            MissionLogPopup popup = missionLogPopupContainer.popup;
            popup.onClose = (UIPanel.OnClosePopup)System.Delegate.Combine(popup.onClose, new UIPanel.OnClosePopup(StopSittingOnChair));
            hasAddedDelegate = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            missionLogPopupContainer.Close();
            hudScreenVisuals.SetActive(false);
        }
    }

    void StopSittingOnChair()
    {
        timeClosedMissionLog = Time.time;
        Toolbox.instance.player.character.TryToStopSittingOnChair();
    }
}
