/*
 * Runs a single hover tooltip panel. Callers pass a PopupScript to OpenPopup, which fills in the
 * title, body, extra body texts, cost icons and background colour, picks a width mode, and then
 * forces a layout rebuild. Each LateUpdate sets the pivot from the chosen direction, or in
 * Automatic mode from the third of the screen the mouse is in, and moves the panel beside the
 * cursor using an offset scaled to the canvas. It can also refresh the last script's text and
 * layout every frame. Awake must run first, because it records the default colour, size and
 * direction and then hides the panel.
 */
using System;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Popup : MonoBehaviour
{
    /// <summary>
    /// Only objects with this set overwrite the static instance in Awake, so a second popup can
    /// exist without taking over the shared reference.
    /// </summary>
    public bool isInstance = true;

    public static Popup instance;

    [Header("Use Reset to assign")]
    public GameObject popup;
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI text;
    public RectTransform rectTransform;
    public ContentSizeFitter contentSizeFitter;
    public LayoutElement imageSizeRect;
    public Image bgPanel;
    public Image image;
    /// <summary>
    /// Background colour captured in Awake; OpenPopup restores it whenever the script does not ask
    /// for a custom colour.
    /// </summary>
    Color defaultColor;
    public Canvas canvas;

    [Header("Additional")]
    public GameObject bar0;
    public GameObject bar1;
    public TMP_Text bodyText2;
    public TMP_Text bodyText3;
    public DisplayCosts displayCosts;
    public ItemSlot[] itemSlots;

    public bool dontMovePopupOnPC;


    [Header("Alignment properties")]
    [Tooltip("Assign only positive values. This code will flip it automatically for you if ur popupDirection is inversed!")]
    public Vector3 followMouseOffset = new Vector3(10, 0, 0);

    public bool followMouse = true;
    public bool dontMovePopupOnMobile = true;
    [HideInInspector] public PopupDirection defaultPopupDirection;
    /// <summary>
    /// Last direction applied by updateDirection; LateUpdate compares it with popupDirection so
    /// that a direction written from outside gets applied on the next frame.
    /// </summary>
    PopupDirection previousPopupDirection;
    public PopupDirection popupDirection = PopupDirection.Automatic;
    public bool allowTooltips = true;

    [Header("Performance options")]
    [Tooltip("If u hover over a buff that says 30 sec left.. 29..28, and the popup text is always changing, then you need to enable this. Else it only updates OnPointerEnter.")]
    public bool realTimeUpdateText;
    [Tooltip("Enable if having alignment problems. Default false as calling it after OpenPanel is sufficient. If true, will call UpdateLayout every frame, but possibly fix delay where panels only stretch to fix the previous msg instead of current")]
    public bool realTimeUpdateLayout;

    [Header("Auto assigned to default values")]
    public Vector2 maxSize;
    Vector2 defaultSize;
    public bool isOpen { get { return popup.activeSelf; } }
    public PopupScript lastOpenedPopupScript;

    [ContextMenu("Editor Assign Variables")]
    void Reset()
    {
        // Editor helper: the first TextMeshProUGUI child becomes the title and the second the
        // body, so child order decides which is which; it needs a PopupPanel object with at least
        // two text children.
        if (popup == null)
        {
            popup = GameObject.Find("PopupPanel");
        }

        titleText = popup.GetComponentInChildren<TextMeshProUGUI>();
        text = popup.GetComponentsInChildren<TextMeshProUGUI>()[1];
        rectTransform = popup.GetComponent<RectTransform>();

        canvas = FindObjectOfType<Canvas>();
    }

    void Awake()
    {
        if (isInstance)
        {
            instance = this;
        }
        // These values are read from the panel as authored in the scene, before anything has
        // resized or recoloured it.
        defaultColor = bgPanel.color;

        defaultPopupDirection = popupDirection;
        defaultSize = maxSize = rectTransform.sizeDelta;
        updateDirection(popupDirection);

        // When the platform's don't-move flag is set, the panel stays where the layout put it;
        // updateDirection also returns early in that case, so the pivot keeps its scene value.
        if ((Game.isMobile() && dontMovePopupOnMobile) ||
            (!Game.isMobile() && dontMovePopupOnPC)
            )
        {
            followMouse = false;
        }

        popup.gameObject.SetActive(false);
    }

    public bool isAtDefaultSize { get { return maxSize == defaultSize; } }

    public void resetMaxSizeToDefaultSize()
    {
        maxSize = defaultSize;
    }

    public void updateDirection(PopupDirection direction)
    {
        // On a platform whose don't-move flag is set, this returns before storing the direction,
        // so previousPopupDirection is not updated.
        if ((Game.isMobile() && dontMovePopupOnMobile) ||
            (!Game.isMobile() && dontMovePopupOnPC))
        {
            return;
        }

        previousPopupDirection = popupDirection = direction;

        // The pivot sits on the side of the panel nearest the cursor: TopLeft sets pivot (1,0), so
        // the bottom-right corner sits at the position and the box grows up and to the left.
        // Automatic matches no case and leaves the pivot to LateUpdate.
        switch (popupDirection)
        {
            case PopupDirection.TopLeft:
                rectTransform.pivot = new Vector2(1, 0);
                break;
            case PopupDirection.TopMiddle:
                rectTransform.pivot = new Vector2(0.5f, 0);
                break;
            case PopupDirection.TopRight:
                rectTransform.pivot = new Vector2(0, 0);
                break;

            case PopupDirection.MiddleLeft:
                rectTransform.pivot = new Vector2(1, 0.5f);
                break;
            case PopupDirection.Center:
                rectTransform.pivot = new Vector2(0.5f, 0.5f);
                break;
            case PopupDirection.MiddleRight:
                rectTransform.pivot = new Vector2(0, 0.5f);
                break;

            case PopupDirection.BottomLeft:
                rectTransform.pivot = new Vector2(1, 1);
                break;
            case PopupDirection.BottomMiddle:
                rectTransform.pivot = new Vector2(0.5f, 1);
                break;
            case PopupDirection.BottomRight:
                rectTransform.pivot = new Vector2(0, 1);
                break;
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Reads only the x component of the canvas scale, treating the canvas as uniformly scaled;
    /// used to keep followMouseOffset at a constant visual distance.
    /// </summary>
    public float uiScale
    {
        get
        {
            return canvas.transform.localScale.x;
        }
    }

    void LateUpdate()
    {
        if (popupDirection == PopupDirection.Automatic)
        {
            if (followMouse)
            {
                // The screen is split into thirds on each axis. On a 1920-wide screen, a mouse x
                // below 633.6 sets pivot.x to 0 so the panel opens to the right, above 1267.2 sets
                // it to 1 so it opens to the left, and the middle third keeps the previous value.
                var pivot = rectTransform.pivot;
                if (Input.mousePosition.x < Screen.width * 0.33f)
                {
                    pivot.x = 0;
                }
                else if (Input.mousePosition.x > Screen.width * 0.66f)
                {
                    pivot.x = 1;
                }

                if (Input.mousePosition.y < Screen.height * 0.33f)
                {
                    pivot.y = 0;
                }
                else if (Input.mousePosition.y > Screen.height * 0.66f)
                {
                    pivot.y = 1;
                }
                rectTransform.pivot = pivot;
            }
        }

        // Applies a popupDirection written directly by other code; updateDirection records it, so
        // this runs once per change unless the don't-move flag makes updateDirection return early.
        if (popupDirection != previousPopupDirection)
        {
            updateDirection(popupDirection);
        }

        if (popup.activeSelf)
        {
            if (realTimeUpdateText)
            {
                // Lets the most recently opened script rewrite the content every frame; nothing
                // happens before any popup has been opened.
                lastOpenedPopupScript?.updatePopup();
            }
            if (followMouse)
            {
                // Example: offset (10,0,0) at canvas scale 2 becomes (20,0,0); with pivot.x at 1
                // it becomes (-20,0,0), placing the panel left of the cursor.
                Vector3 offset = followMouseOffset * uiScale;
                if (rectTransform.pivot.x > 0.5f)
                {
                    offset.x *= -1;
                }
                if (rectTransform.pivot.y > 0.5f)
                {
                    offset.y *= -1;
                }

                // Overlay canvases use screen pixels as world positions, so the mouse position is
                // assigned directly; other modes convert the screen point into the canvas's local
                // space through its camera and then back to world space.
                if (canvas.renderMode == RenderMode.ScreenSpaceOverlay)
                {
                    var position = Input.mousePosition + offset;
                    rectTransform.position = position;
                }
                else
                {
                    Vector2 localPoint;

                    //If your Canvas is in ScreenSpace - Camera or World
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform,
                        Input.mousePosition + offset * 10, canvas.worldCamera, out localPoint);
                    rectTransform.position = canvas.transform.TransformPoint(localPoint);
                }

            }
            if (realTimeUpdateLayout)
            {
                updateLayout();
            }
        }

        // Runs even while the panel is closed: a popup opened with an empty title, empty body and
        // no sprite is closed again on the next LateUpdate.
        if (titleText.text == "" && text.text == "" && image.sprite == null)
        {
            ClosePopup();
        }
    }

    public void OpenPopup(PopupScript popupScript, Sprite sprite = null)
    {
        OpenPopup(popupScript, popupScript.title, popupScript.finalBody, sprite);
    }

    public void OpenPopup(PopupScript popupScript, string title, string body, Sprite sprite = null)
    {
        // With tooltips disallowed, every open request does nothing, leaving lastOpenedPopupScript
        // and the current panel untouched.
        if (!allowTooltips)
        {
            return;
        }

        this.lastOpenedPopupScript = popupScript;

        popup.SetActive(true);

        // Empty strings hide their text objects so the layout collapses them; the texts are still
        // assigned just below.
        titleText.gameObject.SetActive(title != "");
        text.gameObject.SetActive(body != "");
        image.gameObject.SetActive(sprite != null);

        titleText.text = title;
        text.text = body;
        image.sprite = sprite;

        bodyText2.text = popupScript.body2;
        bodyText3.text = popupScript.body3;
        bodyText2.gameObject.SetActive(popupScript.body2 != "");
        bodyText3.gameObject.SetActive(popupScript.body3 != "");
        // Each separator bar follows the visibility of the extra body text it belongs to, so a bar
        // only shows when that section has content.
        bar0.gameObject.SetActive(bodyText2.gameObject.activeSelf);
        bar1.gameObject.SetActive(bodyText3.gameObject.activeSelf);

        // Costs are always passed to UpdateCostsUI, even when null; the object is shown only for a
        // non-empty array, though additional sprites below can show it regardless.
        displayCosts.gameObject.SetActive(popupScript.costDatas != null && popupScript.costDatas.Length != 0);
        displayCosts.UpdateCostsUI(popupScript.costDatas);

        if (popupScript.additionalSprites != null && popupScript.additionalSprites.Length != 0)
        {
            displayCosts.gameObject.SetActive(true);
            displayCosts.SetSprites(popupScript.additionalSprites, popupScript.additionalLabels);
        }

        // Short text lets the panel shrink to its preferred width. Each rich-text tag counts as
        // one character, so "<b>Hi</b>" becomes "sHis", length 4. Text longer than 50 characters,
        // or an empty title and body, uses the fixed maxSize width with horizontal fitting off.
        // The body is checked first; the title counts only when there is no body.
        if ((body != "" && Regex.Replace(text.text, "<.*?>", "s").Length <= 50))
        {
            contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;

        }
        else if ((title != "" && body == "" && Regex.Replace(titleText.text, "<.*?>", "s").Length <= 50))
        {
            contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        }
        else
        {
            //One line of text should be minWidth. This fixes a bug where .printHealth's .healthPotionDesc doesn't work.
            rectTransform.sizeDelta = maxSize;

            contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
        }

        if (popupScript.useCustomColor)
            bgPanel.color = popupScript.customPanelColor;
        else
            bgPanel.color = defaultColor;

        // Rebuilds the layout immediately so the panel's size matches the new content in this
        // frame, before LateUpdate positions it.
        updateLayout();
    }

    public void ClosePopup()
    {
        popup.SetActive(false);
    }

    public void SetSpriteSize(Vector2 size)
    {
        // Preferred and minimum sizes are both set, so the layout prefers exactly this size and
        // will not shrink the image below it.
        imageSizeRect.preferredWidth = size.x;
        imageSizeRect.preferredHeight = size.y;
        imageSizeRect.minWidth = size.x;
        imageSizeRect.minHeight = size.y;
    }

    void updateLayout()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
    }
}
