/*
 * One entry in the savefile list. SetGame keeps a clone of the game plus the original reference,
 * fills the summary and version text, and loads the screenshot thumbnail. Clicks are passed to the
 * savefile manager along with this button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class SavefileButton : MonoBehaviour
{
    public TextMeshProUGUI text;
    public TextMeshProUGUI versionText;
    public Image thumbnail;
    public Image selectedImage;
    public DoubleClick doubleClick;

    [Header("Assigned at runtime")]
    public int index;

    /// <summary>
    /// Holds the clone made in SetGame; gameReference holds the object that was passed in.
    /// </summary>
    [HideInInspector]
    public Game game;
    [HideInInspector]
    public Game gameReference;
    bool initialized = false;

    /// <summary>
    /// Returns an empty string before any game is set and after SetNullGame.
    /// </summary>
    public string fileName
    {
        get
        {
            if (game != null)
                return game.fileName;
            else
                return "";
        }
    }

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() => CanvasGlobal.instance.savefileManager.ClickedSavefileBtn(this));   
    }

    public void SetGame(Game g)
    {
        game = g.Clone();

        gameReference = g;

        int buildingCount = g.buildingCount;

        if (g.summedVersion <= 70) //handling versions -> placed bool is new in 0.7.1
        {
            buildingCount = g.buildingSaveDatas.Length;
        }

        text.text = "<color=#cccccc>" + g.fileName + 
            "</color>\n<sprite name=House> " + buildingCount + 
            ", <sprite name=People>" + g.characterSaveDatas.Length +
            ", <sprite name=Research>" + g.totalResearchLevels +
            ", <sprite name=Happiness> " + g.avgHappiness.ToString("F0") + "%";

        versionText.text = g.dateLastSaved.ToString() + "\n" + game.GetVersion();
        versionText.text += game.isSteamExperimental ? "-Experimental" : "";
        versionText.text += game.isSteamDemoUser ? "-Demo" : "";

        // On the manager's first opening, thumbnails load through a staggered coroutine, which
        // needs this object active to start; otherwise they load at once.
        if (gameObject.activeSelf && !CanvasGlobal.instance.savefileManager.hasBeenOpenedBefore)
        {
            StartCoroutine(LoadThumbnailCR());
        }
        else
            LoadThumbnail();
    }

    IEnumerator LoadThumbnailCR()
    {
        // Real-time waits ignore the time scale. The delay totals 0.02 + 0.05 × index seconds, so
        // index 4 waits 0.22 s, spreading screenshot decoding across buttons.
        yield return new WaitForSecondsRealtime(0.02f);

        yield return new WaitForSecondsRealtime(0.05f * index);

        LoadThumbnail();
    }

    void LoadThumbnail()
    {
        // A missing or empty screenshot leaves the sprite unchanged and tints the image black.
        if (game.screenshot != null && game.screenshot != "")
        {
            thumbnail.sprite = TextToImage.ConvertStringToSprite(game.screenshot);
            thumbnail.color = Color.white;
        }
        else
            thumbnail.color = Color.black;
    }

    public void SetNullGame()
    {
        game = null;
    }
}
