/*
 * Drives one node of the research tree UI. Initialize copies the name and index from its
 * ResearchData and decides whether the paid-only overlay shows or the node is hidden, based on
 * demo, web, experimental and DLC settings. Start then unlocks nodes whose level is already 1 or
 * more. Level, maxed state and research state are read live from the Game.current arrays at index,
 * so index must be set before they are used. SetRed, SetWhite and SetCyan recolour the node as
 * locked, available or maxed, and clicks are passed to the ResearchPanel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;

/// <summary>
/// StartedButNotInProgress means the research has progress but a different research is the current
/// one.
/// </summary>
/// <summary>
/// Research Button used by ResearchPanel
/// </summary>
public class ResearchButton : MonoBehaviour
{
    /// <summary>
    /// Source of the display name, the index, the level cap and the prerequisites for this node.
    /// </summary>
    public ResearchData data;
    public ResearchPanel researchPanel;

    [Header("Editor")]
    [Tooltip("Manually override the distance apart. Set to (0, -3) if u want this icon to be 3 grids below the previous research. Set to (2, 0), if u want this icon to be 2 grids to right of previous research.\nAt default values of (0, 0), the script will automatically try to figure it out based on the position in the prefab.")]
    public Vector2Int editorDist;
    [Tooltip("If ticked, you have to activate the branches to the pre-requisite researches yourself in the Editor instead of using [ResetConnections].")]
    public bool manuallyActivateBranches;

    [Header("Components")]
    public TextMeshProUGUI levelText;
    public TextMeshProUGUI nameText;
    /// <summary>
    /// Initialize overwrites this with (int)data.researchType. It indexes
    /// Game.current.researchLevels and researchInProgress.
    /// </summary>
    public int index;

    public Image bgImage; //slot
    public Image icon;
    public Image glow; //To show that it can be activated.
    public Image lockIcon;
    public UILineRenderer[] lineRenderers;
    public Image[] branches;
    public Material greyscaleMat;
    public GameObject paidOnly;
    public CanvasGroup canvasGroup;

    [Header("Auto set by editor script")]
    public List<ResearchButton> prerequisiteButtons;
    public List<ResearchButton> buttonsToUnlock;

    /// <summary>
    /// These accessors need branches to hold at least four images, in the order top, right, bottom,
    /// left. A shorter array throws IndexOutOfRangeException.
    /// </summary>
    public Image topBranch { get { return branches[0]; } }
    public Image rightBranch { get { return branches[1]; } }
    public Image btmBranch { get { return branches[2]; } }
    public Image leftBranch { get { return branches[3]; } }

    /// <summary>
    /// Reflects whether the lock icon is visible, so it follows the last SetRed, SetWhite or
    /// SetCyan call rather than the save data.
    /// </summary>
    public bool isLocked
    {
        get
        {
            return lockIcon.gameObject.activeSelf;
        }
    }

    /// <summary>
    /// For example, maxLevel 3 and level 3 gives true. maxLevel may include the sandbox bonus for
    /// Crane and Oil Rig.
    /// </summary>
    public bool isMaxed { get { return Game.current.researchLevels[index] >= data.maxLevel; } }

    public int level { get { return Game.current.researchLevels[index]; } }

    /// <summary>
    /// The in-progress flag is checked before the level. With the flag set, the result depends on
    /// whether currentResearch is this index. Without it, level is compared with maxLevel, so level
    /// 2 of 3 still returns NotStarted.
    /// </summary>
    public ResearchState researchState
    {
        get
        {
            if (Game.current.researchInProgress[index])
            {
                if (Game.current.currentResearch == index)
                {
                    return ResearchState.InProgress;
                }
                else
                {
                    return ResearchState.StartedButNotInProgress;
                }
            }
            else
            {
                if (level < data.maxLevel)
                    return ResearchState.NotStarted;
                else
                    return ResearchState.Finished;
            }
        }
    }

    public void Initialize()
    {
        nameText.text = data.displayName;
        index = (int)data.researchType;
        // Only Start_or_Finish keeps its normal material. Every other icon stays greyscale until
        // SetWhite or SetCyan clears the material.
        if (data.researchType != ResearchType.Start_or_Finish)
            icon.material = greyscaleMat;

        // Later checks override this value. On the Steam demo, the web rule is replaced by the
        // demo flag. The coming-soon and experimental checks below only ever turn the overlay on.
        paidOnly.SetActive(Game.isFreeVers && data.isLockedOnWeb);
        if (Main.instance.gameData.isSteamDemo)
        {
            paidOnly.SetActive(!(data.isSteamDemo));
        }

        if (data.IsComingSoon)
        {
            paidOnly.SetActive(true);
            // Coming-soon nodes stay visible, with the overlay, only when the game data is an
            // experimental build.
            if (!Main.instance.gameData.IsSteamExperimental)
            {
                gameObject.SetActive(false);
            }
        }

        if (!Main.instance.gameData.hasWizardIsland && data.isOnlyVisibleInWizardDlc)
        {
            gameObject.SetActive(false);
        }

        if (!Main.instance.gameData.IsSteamExperimental && data.isSteamExperimental)
        {
            paidOnly.SetActive(true);
        }
    }

    private void Start()
    {
        // Restores the unlocked look for research already levelled in the loaded game.
        if (level >= 1)
            unlock();

        //Sandbox Setting
        if (!Main.instance.gameData.hasSchools && data.researchType == ResearchType.Artificer_School)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fading the CanvasGroup fades the whole node, children included.
    /// </summary>
    public void SetAlpha(float alpha)
    {
        canvasGroup.alpha = alpha;
    }

    public void ClickedButton()
    {
        researchPanel.select(this);
    }

    /// <summary>
    /// Checks only prerequisite levels. Every prerequisite must reach the same preRequisiteLevel.
    /// For example, with preRequisiteLevel 3 and prerequisites at 3 and 2, it returns false. An
    /// empty prerequisite list returns true.
    /// </summary>
    public bool checkIfResearchableAndMetPrerequisites()
    {
        foreach (ResearchData preReq in data.prerequisites)
        {
            if (Game.current.researchLevels[(int)preReq.researchType] < data.preRequisiteLevel)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Locked look: a greyscale grey icon, a dark red slot, the lock shown and the glow hidden.
    /// </summary>
    public void SetRed()
    {
        icon.material = greyscaleMat;
        icon.color = Color.grey;
        bgImage.color = new Color(0.5f, 0, 0);
        lockIcon.gameObject.SetActive(true);
        glow.gameObject.SetActive(false);
    }

    /// <summary>
    /// Available look. The glow is only shown when the paid-only overlay is hidden.
    /// </summary>
    public void SetWhite()
    {
        icon.material = null;
        icon.color = Color.white;
        bgImage.color = Color.green;
        lockIcon.gameObject.SetActive(false);
        if (!paidOnly.activeSelf)
        {
            glow.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Maxed look. The icon colour is left as it was.
    /// </summary>
    public void SetCyan()
    {
        icon.material = null;
        bgImage.color = Color.cyan;
        glow.gameObject.SetActive(false);
        lockIcon.gameObject.SetActive(false);
    }

    /// <summary>
    /// Turns the outgoing branches and lines cyan, then applies the maxed or available look. The
    /// level number is written only for researches with more than one level.
    /// </summary>
    public void unlock()
    {
        foreach (Image branch in branches)
        {
            branch.color = Color.cyan;
        }
        foreach (UILineRenderer line in lineRenderers)
        {
            line.color = Color.cyan;
        }

        if (isMaxed)
            SetCyan();
        else
            SetWhite();

        if(data.researchType == ResearchType.House)
        {
            Toolbox.instance.buildingManager.GetBuildingData(BuildingType.House);
            // Reinitialises the House, Shanty House and Homestead buttons so they pick up the
            // House research.
            foreach(BuildingButton button in Toolbox.instance.buildingManager.buildingButtons.buildingButtons)
            {
                if(button.buildingType == BuildingType.House || button.buildingType == BuildingType.Shanty_House || button.buildingType == BuildingType.Homestead)
                {
                    button.Initialize(button.buildingType);
                }
            }
        }

        if (data.maxLevel > 1)
        {
            levelText.text = level + "";
        }
    }
}
