/*
 * Shows one row of the human cannon panel, tied to one landing pad and the currently selected
 * cannon. It displays the pad's island, position and distance from the cannon, colours itself by
 * whether the pad is the cannon's target and whether that target is too near, and lets the player
 * aim, launch, view the pad or switch the pad's look. Aiming and launching act on the cannon shown
 * in the info panel, then reopen the whole panel so every row is redrawn.
 */
using NaughtyAttributes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LandingPadButton : MonoBehaviour
{
    public TMP_Text text;
    public TMP_Text costText;
    public Button button;
    public DoubleClick doubleClick;
    public Button launchButton;
    public Button viewPadButton;
    public Button prevPadButton;
    public Button nextPadButton;

    public Image landingPadIcon;
    public Sprite greenSprite;
    public Sprite defaultSprite;
    public Sprite redSprite;

    [ReadOnly] public LandingPad landingPad;
    [ReadOnly] public HumanCannon humanCannon;

    private void Start()
    {
        button.onClick.AddListener(ClickedBtn);
        launchButton.onClick.AddListener(ClickedLaunchBtn);
        // A double click on the row aims and launches in one step, as the launch button does.
        doubleClick.onDoubleClick = ClickedLaunchBtn;

        viewPadButton.onClick.AddListener(ViewPad);

        prevPadButton.onClick.AddListener(PrevPad);
        nextPadButton.onClick.AddListener(NextPad);
    }

    /// <summary>
    /// The cannon is set first because the text and colour updates read it.
    /// </summary>
    public void SetCurrentSelectedCannonAndUpdateButtonTextAndColors(HumanCannon humanCannon)
    {
        this.humanCannon = humanCannon;
        UpdateText();
        UpdateBtnColor();
        UpdateIcon();
    }

    private void UpdateText()
    {
        if (landingPad != null)
        {
            // Distance is measured between the two buildings' positions and shown with one
            // decimal, so 12.345 becomes 12.3.
            float distance = Vector3.Distance(landingPad.transform.position, humanCannon.bs.position);
            bool isTooCLose = humanCannon.CheckIfThisCannonTooNearToTargetLandingPad(landingPad);
            // The text is the island's name and the pad's x and z in a smaller grey span, then a
            // line with the distance, shown in yellow and followed by a warning when the cannon is
            // too near.
            text.text = Toolbox.instance.islandManager.GetIslandName(landingPad.bs.island)
                    + string.Format("<size=80%><color=#dddddd> ({0}x,{1}z)</color></size>", landingPad.bs.position.x, landingPad.bs.position.z)
                    + "\n" + LoadGeneralStrings.GetKey("Distance") + ": <color=" + (isTooCLose ? "yellow" : "white") + ">" + distance.ToString("F1") + "</color>";
            if (isTooCLose)
            {
                text.text += " <color=yellow>(" + LoadMessageStrings.GetKey("Too near") + ")</color>";
            }
        }
        else
        {
            text.text = "";
        }

        // The cost line is blank when the cannon costs no item, and otherwise shows minus one of
        // that item's sprite.
        if(HumanCannon.ITEM_COST == ItemType.Num_NONE)
        {
            costText.text = "";
        }
        else
        {
            costText.text = "-1" + Item.GetSprite(HumanCannon.ITEM_COST);
        }
    }

    void PrevPad()
    {
        if(landingPad != null)
        {
            // Asks the pad to select its previous look, then redraws the icon from whatever index
            // the pad now holds.
            landingPad.SetVisualObject(landingPad.currentlySelectedVisualObject - 1);
        }
        UpdateIcon();
    }

    void NextPad()
    {
        if (landingPad != null)
        {
            landingPad.SetVisualObject(landingPad.currentlySelectedVisualObject + 1);
        }
        UpdateIcon();
    }

    void UpdateIcon()
    {
        if(landingPad != null)
        {
            // The icon is the pad sprite at the pad's selected look index.
            landingPadIcon.sprite = landingPad.landingPadSprites[landingPad.currentlySelectedVisualObject];
        }
    }

    void ClickedBtn()
    {
        // Aims the cannon of the building open in the info panel, not the humanCannon field, then
        // reopens the panel so every row's colours update.
        if (landingPad != null && Toolbox.instance.infoPanel.building)
        {
            Toolbox.instance.infoPanel.building.GetComponent<HumanCannon>().SetTarget(landingPad);
            Toolbox.instance.uiManager.humanCannonUi.Reopen();
        }
    }
    void ClickedLaunchBtn()
    {
        ClickedBtn();
        // After aiming, launching goes through the info panel's special button.
        Toolbox.instance.infoPanel.ClickedSpecialButton();
    }
    void ViewPad()
    {
        if (landingPad != null)
        {
            // Hands the pad's building to BuildingCycleLookAt to move toward.
            BuildingCycleLookAt.instance.MoveToward(landingPad.bs);
        }
    }
    void UpdateBtnColor()
    {
        if(landingPad != null)
        {
            // Only the cannon's current target is coloured, red when too near and green otherwise;
            // every other row gets the default sprite, and a row without a pad keeps its sprite.
            if (landingPad == humanCannon.landingPadTarget)
            {
                if(humanCannon.CheckIfThisCannonTooNearToTargetLandingPad(landingPad))
                {
                    button.image.sprite = redSprite;
                }
                else
                {
                    button.image.sprite = greenSprite;
                }
            }
            else
            {
                button.image.sprite = defaultSprite;
            }
        }
    }
}
