/*
 * Plays an end-of-game cutscene driven by a PlayableDirector. On start it applies the music mute
 * setting, can show an editor-only summary of the current game, and can hide top HUD objects. Each
 * frame, Escape offers a popup whose confirm callback jumps the timeline to its end, and P toggles
 * a photo mode panel that is created on first use.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering.PostProcessing;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Playables;
using System.Collections;

public class BeyondTheSea : MonoBehaviour
{
    [Header("Components")]
    public PlayableDirector timeline;
    
    public Animator dirLight0, dirLight1;

    public AudioSource bgm;
    bool hasSkippedCutscene = false;

    public float defaultSliderValue = 0.51f;

    [Header("Graphics")]
    public GameObject[] objsToHideWhenFinished; //mostly turrets??
    [Header("Photo Mode")]
    public Canvas canvas;
    public PhotoMode photoModePrefab;
    PhotoMode photoMode;
    bool isPhotoMode = false;

    public bool showDebug;
    public bool hideTopHud;
    public GameObject[] topHud;
    void Start()
    {
        if(CanvasGlobal.instance){
            // Volume changes only when the global canvas singleton exists: 0 when muted, otherwise
            // 1.
            bgm.volume = SaveLoad.settings.MuteCopyrightMusic ? 0 : 1; //hale bopp themes from fallout new vegas
        }
        if(showDebug && Application.isEditor){
            var cg = Game.current;
            PopupBox.instance.OpenPopup($"You built {cg.buildingSaveDatas.Length} buildings and completed {cg.totalResearchLevels} research.\nYou survived {cg.daysSurvived} days and rescued {cg.humanCount} settlers.", "", "Okay", "", "", 1f, null, null);
        }
        if(hideTopHud){
            foreach (var item in topHud)
            {
                item.SetActive(false);
            }
        }
    }

    //called by player clicking on settings icon
    public void ToggleSettings(){
        CanvasGlobal.instance.settingsPanel.Toggle();
    }

    void OnDestroy()
    {
        // The field stays null until the first photo mode toggle, so the sliders are reset only if
        // photo mode was ever opened.
        if(photoMode!=null){
            photoMode.ResetAllSlidersToDefault();
        }
        PopupBox.instance.Close();
    }
    // Update is called once per frame
    void Update()
    {
        // Until a skip is confirmed, each Escape press opens the popup again. After the confirm
        // callback sets the flag, no more prompts appear.
        if(Input.GetKeyDown(KeyCode.Escape) && !hasSkippedCutscene){
            PopupBox.instance.OpenPopup(22, null, () => SkipCutscene(), null, default(BtnOptions));      
        }
        if(Input.GetKeyDown(KeyCode.P)){
            TogglePhotoMode();         
        }
    }

    void SkipCutscene(){
        hasSkippedCutscene = true;
        // Setting the time to the duration moves playback to the final frame instead of stopping
        // the director.
        timeline.time = timeline.duration;
    }

    public void HideAllMeshes(){
        StartCoroutine(HideAllMeshesCR());
    }
    IEnumerator HideAllMeshesCR(){
        // Hiding starts four seconds after the call. Null entries, such as destroyed objects, are
        // skipped.
        yield return new WaitForSeconds(4);
        foreach (var item in objsToHideWhenFinished)
        {
            if(item!=null)
                item.SetActive(false);
        }
        
    }

    public void TogglePhotoMode()
    {
        isPhotoMode = !isPhotoMode;

        // The first toggle instantiates the prefab under the canvas. Later toggles reuse that
        // instance and only flip its active state.
        if(photoMode == null)
            photoMode = Instantiate(photoModePrefab, canvas.transform);

        photoMode.gameObject.SetActive(isPhotoMode);

        // These three parts are switched off on every toggle, so they stay hidden whether photo
        // mode opens or closes.
        photoMode.instructionGroup.SetActive(false);
        photoMode.focusDistSlider.SetActive(false);
        photoMode.focalLengthSlider.SetActive(false);
    }
}
