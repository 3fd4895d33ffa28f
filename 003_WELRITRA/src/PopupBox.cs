/*
 * Runs the modal message box. OpenPopup by number builds a PopupData from the popup string table,
 * fills {0}-style placeholders from args, and passes the result to the string overload. That
 * overload sets the texts, rewires every button listener, hides the buttons, and starts a
 * coroutine that reveals them after a short real-time delay. Every button and the dark backdrop
 * invoke onClosePopup, which each open resets to hiding the group; DisablePopupFromBeingClosed
 * swaps in a no-op. A number requested before the strings are ready can be queued statically;
 * Start opens it once a menu or game scene is active.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PopupBox : MonoBehaviour
{
    public delegate void OnClosePopup();

    public static PopupBox instance;

    // Popup numbers other versions name (the text is the "popupNNN" entry of the popup table).
    public static class Popup { public const int FeatureRestriction = 60; }
    public static class PopupID { public const int PLAYER_DONT_HAVE_PIER_UNLOCK = 61; }
    public static class PopupType { public const int LanguageChanged = 62; }
    public GameObject popupGroup;
    public RectTransform popupPanel;
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI bodyText;
    public TextMeshProUGUI versionText;
    /// <summary>
    /// Full-screen backdrop button that closes the popup like the other buttons, but stays disabled
    /// until EnableButtonsCR runs so an early click cannot dismiss it.
    /// </summary>
    public Button blackTransBg;
    public Button button0;
    public Button button1;
    public Button button2;
    public Image picture;
    public TextMeshProUGUI button0Text { get; private set; }
    private TextMeshProUGUI button1Text;
    private TextMeshProUGUI button2Text;
    public bool delayBeforeShowingBtns = true;
    /// <summary>
    /// Panel width read in Awake; every open resets to it and SetWidthMultiplier scales from it, so
    /// a multiplier only applies to the popup currently open.
    /// </summary>
    private float defaultWidth;
    private int msgIndex;
    public bool isOpen { get { return popupGroup.activeSelf; } }
    /// <summary>
    /// Replaced on every open, so a DisablePopupFromBeingClosed call lasts only until the next
    /// OpenPopup.
    /// </summary>
    public OnClosePopup onClosePopup;

    /// <summary>
    /// Static so a request survives until a PopupBox exists; -1 means nothing is queued. Only one
    /// request is held, so a second QueueOpenPopup overwrites the first.
    /// </summary>
    static int queuedIndex = -1;
    static string[] queuedArgs;

    [NaughtyAttributes.Button("Editor Assign Objects")]
    void Reset()
    {
        if (popupGroup == null)
        {
            popupGroup = GameObject.Find("Popup");
        }

        // The first and second text children of the group become title and body, so their order in
        // the hierarchy matters.
        popupPanel = transform.Find("PopupPanel").GetComponent<RectTransform>();
        titleText = popupGroup.GetComponentsInChildren<TextMeshProUGUI>()[0];
        bodyText = popupGroup.GetComponentsInChildren<TextMeshProUGUI>()[1];
    }

    void Awake()
    {
        // Every PopupBox sets the instance, so the last one to wake up wins.
        instance = this;

        button0Text = button0.GetComponentInChildren<TextMeshProUGUI>();
        button1Text = button1.GetComponentInChildren<TextMeshProUGUI>();
        button2Text = button2.GetComponentInChildren<TextMeshProUGUI>();
        defaultWidth = popupPanel.sizeDelta.x;
    }

    IEnumerator Start()
    {
        //PopupBox gets called before language strings are loaded?
        //Need to wait this till finished
        while (!Scenes.isMainMenu && !Scenes.isGameScene)
        {
            yield return null;
        }

        // Start runs once, so a request queued after this check is only opened by a later
        // PopupBox's Start.
        if (queuedIndex >= 0)
        {
            // Opened with no button actions, so its buttons only close it.
            OpenPopup(queuedIndex, queuedArgs, null, null);
            queuedIndex = -1;
        }
    }

    //Used outside of PopupBox when we need to wait a frame for language strings to be loaded
    //Calls PopupBox.instance.OpenPopup() at the correct time
    public static void QueueOpenPopup(int index, string[] args = null)
    {
        queuedIndex = index;
        queuedArgs = args;
    }

    public void OpenPopup(int index, string[] args = null, System.Action btn0Action = null, System.Action btn1Action = null,
        BtnOptions popupBtnTextType = BtnOptions.PullDefaultValuesSheetTable)
    {
        AudioPlayer.PlaySound(7);

        var popup = new PopupData(index, popupBtnTextType);

        // Body and title are formatted with the same args; a placeholder index beyond the length
        // of args makes string.Format throw a FormatException. With null args, the braces stay in
        // the text.
        if (args != null)
        {
            popup.body = string.Format(popup.body, args);
            popup.title = string.Format(popup.title, args);
        }

        OpenPopup(popup.body, popup.title, popup.btnText0, popup.btnText1, popup.btnText2, 1, btn0Action, btn1Action);
    }

    public void OpenPopupDirectly(string body, string title = "", string btn0Text = "Okay", string btn1Text = "", string btn2Text = "", float scale = 1,
        System.Action btn0Action = null, System.Action btn1Action = null)
    {
        OpenPopup(body, title, btn0Text, btn1Text, btn2Text, scale, btn0Action, btn1Action);
    }

    public void OpenPopup(string body, string title = "", string btn0Text = "Okay", string btn1Text = "", string btn2Text = "", float scale = 1,
        System.Action btn0Action = null, System.Action btn1Action = null)
    {
        popupGroup.SetActive(true);

        // Scale is clamped to at least 1, so a popup can be enlarged but not shrunk; for example,
        // 0.8 becomes 1.
        if (scale < 1)
        {
            scale = 1;
        }
        popupGroup.transform.localScale = new Vector3(scale, scale, scale);

        popupPanel.sizeDelta = new Vector2(defaultWidth, popupPanel.sizeDelta.y);

        titleText.gameObject.SetActive(title != "");
        bodyText.gameObject.SetActive(body != "");

        titleText.text = title;
        bodyText.text = body;

        picture.gameObject.SetActive(false);

        // Old listeners are removed first so actions from a previous popup never carry over.
        blackTransBg.onClick.RemoveAllListeners();
        button0.onClick.RemoveAllListeners();
        button1.onClick.RemoveAllListeners();
        button2.onClick.RemoveAllListeners();

        // These lambdas read onClosePopup when clicked, not when added, so replacing the delegate
        // afterwards changes what every button does. The close listener is added before any caller
        // action, so the action runs after it.
        blackTransBg.onClick.AddListener(() => { onClosePopup(); });
        button0.onClick.AddListener(() => { onClosePopup(); });
        button1.onClick.AddListener(() => { onClosePopup(); });
        button2.onClick.AddListener(() => { onClosePopup(); });

        if (btn0Action != null)
            button0.onClick.AddListener(() => { btn0Action(); });

        // Button2 gets no caller action here; callers add listeners to it after OpenPopup returns,
        // as the error popup does.
        if (btn1Action != null)
            button1.onClick.AddListener(() => { btn1Action(); });
        button0Text.text = btn0Text;
        button1Text.text = btn1Text;
        button2Text.text = btn2Text;

        // All buttons start hidden and their parent containers are scaled to zero; EnableButtonsCR
        // reactivates them and restarts the containers' animators.
        button0.gameObject.SetActive(false);
        button1.gameObject.SetActive(false);
        button2.gameObject.SetActive(false);
        button0.transform.parent.localScale = Vector3.zero;
        button2.transform.parent.localScale = Vector3.zero;

        versionText.text = "";

        onClosePopup = new OnClosePopup(ClosePopup);

        UpdateLayout();

        // Backdrop clicks are ignored until the buttons appear.
        blackTransBg.enabled = false;
        StartCoroutine(EnableButtonsCR());
    }

    public void SetPicture(Sprite sprite)
    {
        picture.gameObject.SetActive(true);
        picture.sprite = sprite;
    }

    IEnumerator EnableButtonsCR()
    {
        // Uses real-time seconds, so the 0.3 s delay still passes when the game's time scale is 0.
        if (delayBeforeShowingBtns)
        {
            yield return new WaitForSecondsRealtime(0.3f);
        }

        Animator button0Animator = button0.transform.parent.GetComponent<Animator>();
        Animator button2Animator = button2.transform.parent.GetComponent<Animator>();

        button0Animator.Play(0, -1, 0f);
        button2Animator.Play(0, -1, 0f);

        button0.transform.parent.gameObject.SetActive(true);
        button2.transform.parent.gameObject.SetActive(true);

        // Labels are read when the delay ends, so if a second popup opens during the delay, both
        // coroutines show buttons for the latest labels; buttons with empty labels stay hidden.
        button0.gameObject.SetActive(button0Text.text != "");
        button1.gameObject.SetActive(button1Text.text != "");
        button2.gameObject.SetActive(button2Text.text != "");
        blackTransBg.enabled = true;
    }

    public void SetWidthMultiplier(float widthMultiplier)
    {
        // Call after OpenPopup, because opening resets the width; a default width of 600 with
        // multiplier 1.5 gives 900.
        popupPanel.sizeDelta = new Vector2(defaultWidth * widthMultiplier, popupPanel.sizeDelta.y);
    }

    public void Close()
    {
        // Goes through onClosePopup, so it respects DisablePopupFromBeingClosed; ForceClosePopup
        // hides the group regardless.
        onClosePopup?.Invoke();
    }

    void ClosePopup()
    {
        popupGroup.SetActive(false);
    }

    public void ForceClosePopup()
    {
        popupGroup.SetActive(false);
    }

    public void DisablePopupFromBeingClosed()
    {
        onClosePopup = DoNothing;
    }

    void DoNothing()
    {
    }

    void UpdateLayout()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(popupPanel);
    }

    public void OpenErrorPopupAndTellPlayerToReportOnDiscordOrQQ(System.Exception e)
    {
        // Opens table popup 42 with the exception message and stack trace as {0}. The two
        // listeners are added after OpenPopup cleared the old ones, so button1 also loads the main
        // menu scene and button2 opens an external page, each after the close listener.
        OpenPopup(42, new string[] { "\n" + e.Message + "\n" + e.StackTrace });
        button1.onClick.AddListener(delegate
        {
            SceneManager.LoadScene("MainMenuScene");
        });
        button2.onClick.AddListener(delegate
        {
            Application.OpenURL("https://community.example/discord");
        });
    }
}

public class PopupData
{
    public int index;
    public string title = "";
    public string body = "";
    public string btnText0 = "";
    public string btnText1 = "";
    public string btnText2 = "";

    public PopupData(int index, BtnOptions btnOptions)
    {
        this.index = index;
        // The number is zero-padded to three digits for the keys, so 5 reads popup005_title;
        // numbers of 1000 or more give four digits.
        var i = index.ToString("D3");
        title = LoadPopupStrings.GetKey("popup" + i + "_title");
        body = LoadPopupStrings.GetKey("popup" + i + "_body");

        // Only the table option reads per-popup button keys; the other options use shared labels,
        // and an option not listed leaves all three empty until the fallback below.
        if (btnOptions == BtnOptions.PullDefaultValuesSheetTable)
        {
            btnText0 = LoadPopupStrings.GetKey("popup" + i + "_btnText0");
            btnText1 = LoadPopupStrings.GetKey("popup" + i + "_btnText1");
            btnText2 = LoadPopupStrings.GetKey("popup" + i + "_btnText2");
        }
        else if (btnOptions == BtnOptions.YesNo)
        {
            btnText0 = LoadGeneralStrings.GetKey("Yes");
            btnText1 = LoadGeneralStrings.GetKey("No");
        }
        else if (btnOptions == BtnOptions.Back)
        {
            btnText0 = LoadGeneralStrings.GetKey("Back");
        }
        else if (btnOptions == BtnOptions.Okay)
        {
            btnText0 = LoadGeneralStrings.GetKey("Okay");
        }
        else if (btnOptions == BtnOptions.Cancel)
        {
            btnText0 = LoadGeneralStrings.GetKey("Cancel");
        }

        //If nothing at all, replace with "Okay" as this popup is useless without input
        if (btnText0 == "" && btnText1 == "" && btnText2 == "")
        {
            btnText0 = LoadGeneralStrings.GetKey("Okay");
        }
    }
}
