/*
 * Tracks whether any registered TMP input field has keyboard focus. When that changes, it turns
 * the camera's rotate shortcut keys off or back on, in the boathouse scene or the normal one. At
 * Start it collects input fields and images from the listed canvases, and other panels can
 * register more fields later through AddInputField. It also reskins the collected images whenever
 * the UI colour slider in the settings panel moves to another whole value.
 */
using System.Linq;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InputFieldManager : Singleton<InputFieldManager>
{
    public TMP_InputField[] inputFields = new TMP_InputField[0];
    public bool isTypingInInputField;
    private bool isTypingInInputFieldPreviousFrame;
    public Canvas[] canvases = new Canvas[0];

    [Header("Images")]
    public List<Image> imageList = new List<Image>();
    public List<Image> imageList2 = new List<Image>();
    public List<Image> imageList3 = new List<Image>();
    public Sprite[] popup_bgs;
    public Sprite[] boxes;
    public Sprite[] btns;
    [Range(0, 3)]
    public int index;
    private int prevIndex;

    void Reset()
    {
        // Editor reset fills the array with every canvas in the scene.
        canvases = FindObjectsOfType<Canvas>();
    }

    void Start()
    {
        if (Main.instance.enterPlayModeData.isFastPlayMode) // Makes things not null in FastPlayMode
        {
            return;
        }
        // Start writes slot 1, so the canvases array needs at least two entries, and the global
        // canvas replaces whatever was there.
        canvases[1] = CanvasGlobal.instance.GetComponent<Canvas>();
        Image[] allImages = new Image[0];
        foreach (Canvas canvas in canvases)
        {
            inputFields = inputFields.Concat(canvas.GetComponentsInChildren<TMP_InputField>(true)).ToArray();
            allImages = allImages.Concat(canvas.GetComponentsInChildren<Image>(true)).ToArray();
        }

        // Images are grouped by the sprite name they carry at Start. A reskin changes those names,
        // so the three lists are built only here.
        foreach (Image image in allImages)
        {
            if(image.sprite != null && image.sprite.name == "popup_bg")
            {
                imageList.Add(image);
                continue;
            }
            if (image.sprite != null && image.sprite.name == "inbox_list_get_reward_bg")
            {
                imageList2.Add(image);
                continue;
            }
            if (image.sprite != null && image.sprite.name == "button_blue")
            {
                imageList3.Add(image);
                continue;
            }
        }
    }

    [ContextMenu("Update UI Colours")]
    void UpdateUIColours()
    {
        // The same index is used in all three sprite arrays, so popup_bgs, boxes and btns each
        // need more than index entries. Destroyed images fail the null check and are skipped.
        foreach (Image image in imageList)
        {
            if (image != null && image.sprite != null)
                image.sprite = popup_bgs[index];
        }

        foreach (Image image in imageList2)
        {
            if (image != null && image.sprite != null)
                image.sprite = boxes[index];
        }

        foreach (Image image in imageList3)
        {
            if (image != null && image.sprite != null)
                image.sprite = btns[index];
        }
    }
    void Update()
    {
        isTypingInInputField = false;
        foreach (var inputField in inputFields)
        {
            if (inputField.isFocused)
            {
                isTypingInInputField = true;
            }
        }
        // Camera shortcuts are changed only on the frame the focus state flips, not every frame.
        if (isTypingInInputFieldPreviousFrame != isTypingInInputField)
        {
            isTypingInInputFieldPreviousFrame = isTypingInInputField;
            if (Scenes.isBoathouseScene)
            {

                Boathouse.instance.mouseOrbitImproved.allowShortcutKeysToRotateCamera = !isTypingInInputField;
            }
            else
            {
                Toolbox.instance.mouseOrbitImproved.allowShortcutKeysToRotateCamera = !isTypingInInputField;
            }
        }

        // The slider value is cut to an int, so 2.7 gives 2. prevIndex starts at 0, so a slider
        // sitting at 0 on startup triggers no reskin.
        index = (int)CanvasGlobal.instance.settingsPanel.uiColorSlider.value;
        if (index != prevIndex)
        {
            prevIndex = index;
            UpdateUIColours();
        }
    }
    /// <summary>
    /// The array is copied to a list, appended to and copied back, because arrays can't grow. A
    /// field added twice is kept twice.
    /// </summary>
    public void AddInputField(TMP_InputField inputField)
    {
        List<TMP_InputField> inputFieldList = inputFields.ToList();
        inputFieldList.Add(inputField);
        inputFields = inputFieldList.ToArray();
    }
}
