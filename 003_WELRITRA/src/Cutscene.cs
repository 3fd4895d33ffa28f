/*
 * Plays the opening story cutscene as a fixed sequence of steps, then fades to black and loads the
 * game scene. Start prepares the save, spawns a frozen player model and fills index-matched lists
 * of localized messages and seconds per step. IncreaseCutscene moves to the next index and uses it
 * for the message list, playerPos, vcams and audioClips, so each of these needs an entry per step.
 * Update advances on a key press or when the step's duration runs out, and Escape offers to skip.
 * GoToGameScene acts only on its first call, disabling this component and handing off to a fade
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using Photon.Pun;
using RoboRyanTron.SearchableEnum;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Cutscene : MonoBehaviour
{
    /// <summary>
    /// Honoured only in the editor; builds always load the game scene after the fade.
    /// </summary>
    public bool dontGoToGameScene;

    public GameObject playerMalePrefab;

    public GameObject playerFemalePrefab;
    public GameObject deck, wood1, wood2, planks, lowQualityWater, highQualityWater;
    public MoveScript sun;
    public Transform[] playerPos;
    public CinemachineVirtualCamera[] vcams;
    public AudioClip[] audioClips;
    public LocalizedAudioClip[] localizedAudioClips;

    [Header("UI")]
    public AnimatedTextTMP text;

    public TextMeshProUGUI loadingText;
    public Image blackScreen;

    private GameObject player;
    private Animator animator;
    private AudioSource audioSource;

    /// <summary>
    /// Step 0 is an empty message, so messages holds one more entry than the six localized lines,
    /// and durations is index-matched to it.
    /// </summary>
    private List<string> messages = new();
    private List<float> durations = new();
    /// <summary>
    /// Seconds spent on the current step; reset on every advance, manual or automatic, so each step
    /// gets its full duration.
    /// </summary>
    private float elapsed;

    public bool autoGoToNext = true, playVoice = true;

    /// <summary>
    /// Starts at -1 so that the first IncreaseCutscene, called from Start, lands on step 0.
    /// </summary>
    public int currentCutscene = -1;

    public float blackScreenTransitionDuration = 1.5f;

    /// <summary>
    /// Guards GoToGameScene so the fade and scene load start only once.
    /// </summary>
    private bool isGoingToGameScene;

    private void Start()
    {
        // Without a loaded save, for example when this scene is opened directly, a fresh Game is
        // made; in the editor it is flagged as new game plus, which selects the NGP strings and
        // mutes the voice lines.
        if (Game.current == null)
        {
            Game.current = new Game();

            if (Application.isEditor)
            {
                Game.current.newGamePlus = 1;
            }
        }

        try
        {
            // Index 0 is skipped, so slot 0 of audioClips keeps whatever it was given in the
            // inspector.
            for (int i = 1; i < localizedAudioClips.Length; i++)
            {
                audioClips[i] = localizedAudioClips[i].LoadAsset();
            }

            audioSource = GetComponent<AudioSource>();

            CanvasGlobal.instance.settingButton.SetActive(false);

            PhotonNetwork.OfflineMode = true;
            deck.SetActive(false);

            player = Instantiate(Game.current.gender == 0 ? playerMalePrefab : playerFemalePrefab);
            player.GetComponent<Character>().LoadAppearance(true);
            animator = player.GetComponent<Animator>();
            // The pose is held on the getting-up animation with the animator off until step 1
            // enables it.
            animator.Play("Getting Up");
            animator.enabled = false;
            player.GetComponent<Rigidbody>().isKinematic = true;
            player.GetComponentInChildren<Light>(true).enabled = false;
        }
        catch (System.Exception e)
        {
            // On failure the error popup opens and the stack trace goes into the cutscene text;
            // the message lists are still built below.
            PopupBox.instance.OpenErrorPopupAndTellPlayerToReportOnDiscordOrQQ(e);
            print("Error loading savefile properly. Opening popup...");
            text.GetComponent<TMP_Text>().text = e.StackTrace;
            Debug.LogException(e, this);
        }

        messages.Add("");

        if (Game.current.newGamePlus == 0)
        {
            for (int i = 1; i < 7; i++)
            {
                messages.Add(LoadJournalStrings.GetKey("cutscene" + i));
            }

            // Seven durations in seconds, one per step including the empty step 0; for example,
            // step 1 lasts 7 seconds unless a key skips it.
            durations.Add(3);
            durations.Add(7);
            durations.Add(7);
            durations.Add(8);
            durations.Add(7);
            durations.Add(8);
            durations.Add(5);
        }
        else
        {
            for (int i = 1; i < 7; i++)
            {
                messages.Add(LoadJournalStrings.GetKey("cutsceneNGP" + i));
            }

            // New game plus timing differs only in steps 1 and 2, at 10 and 5 seconds.
            durations.Add(3);
            durations.Add(10);
            durations.Add(5);
            durations.Add(8);
            durations.Add(7);
            durations.Add(8);
            durations.Add(5);
        }

        IncreaseCutscene();
    }

    private void Update()
    {
        if (Input.anyKeyDown)
        {
            // The first key press while text is still typing completes it, and a second press
            // advances. Escape also counts as a key here.
            if (text.isAnimating)
            {
                text.skipAnimation();
            }
            else
            {
                IncreaseCutscene();
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PopupBox.instance.OpenPopup(PopupMessageSettingsShortcut.Skip_Cutscene);
            // Listeners added by repeated Escape presses do not start a second load, because
            // GoToGameScene ignores calls after the first.
            PopupBox.instance.button0.onClick.AddListener(GoToGameScene);
        }

        elapsed += Time.deltaTime;

        // The bounds check keeps durations from being read at -1 or past the final step.
        if (currentCutscene >= 0 && currentCutscene < durations.Count && elapsed >= durations[currentCutscene] && autoGoToNext)
        {
            IncreaseCutscene();
        }
    }

    public void IncreaseCutscene()
    {
        currentCutscene++;

        elapsed = 0;

        // Past the last step (index 7 with seven messages) the cutscene ends; none of the step
        // branches below match then.
        if (currentCutscene >= messages.Count)
        {
            GoToGameScene();
        }

        else
        {
            text.animateText(messages[currentCutscene]);
            player.transform.position = playerPos[currentCutscene].transform.position;
            player.transform.rotation = playerPos[currentCutscene].transform.rotation;
            foreach (var vcam in vcams)
            {
                vcam.gameObject.SetActive(false);
            }

            vcams[currentCutscene].gameObject.SetActive(true);

            // Voice lines play only in a first playthrough and only where a clip exists for the
            // step.
            if (playVoice && audioClips[currentCutscene] != null && Game.current.newGamePlus == 0)
            {
                audioSource.Stop();
                audioSource.PlayOneShot(audioClips[currentCutscene]);
            }
        }

        if (currentCutscene == 1)
        {
            animator.enabled = true;
        }
        else if (currentCutscene == 2)
        {
        }
        else if (currentCutscene == 3)
        {
            // Stopping earlier coroutines keeps an unfinished fade from fighting the new one.
            StopAllCoroutines();
            StartCoroutine(FadeFromBlackCR());

            planks.SetActive(true);
            wood1.SetActive(false);
            wood2.SetActive(false);
            player.GetComponent<Animator>().Play("Working On Device");
        }
        else if (currentCutscene == 4)
        {
            StopAllCoroutines();
            StartCoroutine(FadeFromBlackCR());

            planks.SetActive(false);
            deck.SetActive(true);
            player.GetComponent<Animator>().Play("Freehang Climb");
        }
        else if (currentCutscene == 5)
        {
            StopAllCoroutines();
            StartCoroutine(FadeFromBlackCR());

            player.GetComponent<Animator>().Play("Looking");
        }
        else if (currentCutscene == 6)
        {
            StopAllCoroutines();
            StartCoroutine(FadeFromBlackCR());

            lowQualityWater.SetActive(false);
            highQualityWater.SetActive(true);
        }

        // The sun starts moving on the final step, index 6 with seven messages.
        if (currentCutscene == messages.Count - 1)
        {
            sun.enabled = true;
        }
    }

    private void GoToGameScene()
    {
        if (!isGoingToGameScene)
        {
            // Disabling stops Update from advancing steps or opening more popups, while the
            // coroutine started next keeps running.
            enabled = false;
            StartCoroutine(GoToGameSceneCR());
            isGoingToGameScene = true;
        }
    }

    private IEnumerator FadeFromBlackCR()
    {
        float alpha = 1;
        while (alpha > 0)
        {
            // Alpha drops by deltaTime / duration each frame, so with 1.5 the screen clears in
            // about 1.5 seconds.
            alpha -= Time.deltaTime / blackScreenTransitionDuration;
            blackScreen.color = new Color(0, 0, 0, alpha);
            yield return null;
        }
    }

    private IEnumerator GoToGameSceneCR()
    {
        float alpha = 0;
        while (alpha < 1)
        {
            // Fades to black over about two seconds before loading.
            alpha += Time.deltaTime / 2;
            blackScreen.color = new Color(0, 0, 0, alpha);
            yield return null;
        }

        loadingText.gameObject.SetActive(true);

        // Loads in every build; in the editor, dontGoToGameScene leaves the scene on the black
        // screen with the loading text.
        if (!dontGoToGameScene || !Application.isEditor)
        {
            SceneManager.LoadScene(Scenes.getGameScene());
        }
    }
}
