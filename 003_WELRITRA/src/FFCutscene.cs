/*
 * Plays an intro cutscene. Start hides the global transition and fades the music out. Update
 * advances a local timer that drives the on-screen readout and sinks boats at fixed times.
 * Skipping or finishing shows a loading screen and loads the game scene.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;

public class FFCutscene : MonoBehaviour
{
    public PlayableDirector playableDirector;
    public GameObject[] boats;
    public TMPro.TMP_Text timerText;
    public GameObject loadingScreen;

    double elapsed = 0;

    // Start is called before the first frame update
    void Start()
    {
        CanvasGlobal.instance.transition.gameObject.SetActive(false);
        MusicPlayer.instance.fadeOutToSilence();
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Q) ||
                Input.GetKeyDown(SaveLoad.shortcutKeys.cancel)) {
            // Only the Yes choice has a callback, and it ends the cutscene.
            PopupBox.instance.OpenPopup("Skip cutscene?", "", "Yes", "No", "", 1f, delegate { OnEndCutscene(); }, null);
        }


        elapsed += Time.deltaTime;

        if (timerText != null) {
            timerText.text = elapsed.ToString("F1");
        }

        if (Input.GetKeyDown(KeyCode.A)) {
            // Jumps both the timer and the timeline up to the next multiple of 5 seconds, so 7.3
            // becomes 10, while an exact multiple stays where it is.
            elapsed = playableDirector.time = System.Math.Ceiling(elapsed / 5) * 5;
        }

        // Boats start sinking at 7, 11, 12 and 13 seconds, so boats needs at least five entries.
        if (elapsed >= 7) {
            boats[0].transform.eulerAngles += new Vector3(0, 0, 30) * Time.deltaTime;
            boats[0].transform.position -= new Vector3(0, 0.2f, 0) * Time.deltaTime;
        }

        if (elapsed >= 11) {
            boats[1].transform.eulerAngles += new Vector3(0, 0, 20) * Time.deltaTime;
            boats[1].transform.position -= new Vector3(0, 0.4f, 0) * Time.deltaTime;
        }

        if (elapsed >= 12) {
            boats[3].transform.eulerAngles += new Vector3(0, 0, 10) * Time.deltaTime;
            boats[3].transform.position -= new Vector3(0, 0.3f, 0) * Time.deltaTime;
        }

        if (elapsed >= 13) {
            boats[2].transform.eulerAngles += new Vector3(0, 0, 20) * Time.deltaTime;
            boats[2].transform.position -= new Vector3(0, 0.4f, 0) * Time.deltaTime;
            boats[4].transform.position -= new Vector3(0, 0.1f, 0) * Time.deltaTime;
        }


    }

    public void OnEndCutscene() {
        loadingScreen.SetActive(true);
        SceneManager.LoadScene(Scenes.getGameScene());
    }



}
