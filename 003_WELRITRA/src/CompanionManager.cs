/*
 * Central lookup for companion types, their data assets and their scene objects. It works out how
 * many companions the save has earned from sentinel levels, bonus slots and the LoneFlock
 * challenge, and adds new companions to the save. Ownership lives in
 * Game.current.companionSaveDatas; UpdateVisibleCompanions rebuilds the scene from that list and
 * places each owned companion on the grid button with the same index. Awake sets the static
 * instance and fills companions and grids, so it has to run before other scripts use instance,
 * GetCompanion or the grid.
 */
using System;
using UnityEngine;

public class CompanionManager : MonoBehaviour
{
	public static CompanionManager instance;
	public CompanionData[] datas;
    public GameObject vcam0;
    public GameObject vcam1;
	/// <summary>
	/// Both getters build a new array on every access, so each read of unlockLevels allocates.
	/// There are 45 levels: steps of 5 up to 50, then steps of 10 up to 400.
	/// </summary>
	public static int[] unlockLevels => secondAscensionUnlockLevels;

    public static int[] secondAscensionUnlockLevels => new int[]
    {
        5, 10, 15, 20, 25, 30, 35, 40, 45, 50, 
        60, 70, 80, 90, 100, 110, 120, 130, 140, 150, 
        160, 170, 180, 190, 200, 210, 220, 230, 240, 250, 
        260, 270, 280, 290, 300, 310, 320, 330, 340, 350, 
        360, 370, 380, 390, 400, 
    };
    
    /// <summary>
    /// -1 marks the cap as not yet computed.
    /// </summary>
    private int _maxCompanions = -1;

    public int maximumCompanions
	{
		get
		{
			if (_maxCompanions== -1)
			{
                RecalculateMaxCompanions();
            }
			// LoneFlock writes 5 into the cache itself, so that value remains until
			// RecalculateMaxCompanions runs again.
			if (Game.current != null)
			{
				if (Game.current.IsDoingChallenge(ChallengeId.LoneFlock))
				{
					_maxCompanions = 5;
				}
			}
			return _maxCompanions;
		}
    }

    public void RecalculateMaxCompanions()
    {
        // Cap is the smaller of the released companion count and the 45 unlock levels.
        this._maxCompanions = Mathf.Min(CompanionUI.GetReleasedCompanionsCompleteList().Count, unlockLevels.Length); 
    }

    /// <summary>
    /// In a demo build this counts the list fetched with true instead of using the capped value.
    /// </summary>
    public int maximumCompanionsInFullGame => Main.instance.gameData.isDemo ? CompanionUI.GetReleasedCompanionsCompleteList(true).Count : this.maximumCompanions; 

    public CompanionGridButton[] grids = new CompanionGridButton[0];

    public bool spawnCompanions = true;

    /// <summary>
    /// Skill points granted per added companion: 10 before the first ascension, 5 after it.
    /// </summary>
    public static int SP_PER_COMPANION => Game.current.ascensions == 0 ? 10 : 5;

    public Companion[] companions;

    public GameObject gridGroup;

    public float rotationY;

    [Header("Obsolete")]
    [HideInInspector] public CompanionSaveData selectedCompanion;
    [HideInInspector] public CompanionSaveData companionToBuild;
    public bool isTryingToRemoveCompanion;

    public AudioClip audioClip;


    void Awake()
    {
        instance = this;

        // The scene list is expected to have one entry fewer than datas. On a mismatch it is
        // rebuilt from all child companions, inactive ones included.
        if (companions.Length != datas.Length - 1)
        {
            companions = GetComponentsInChildren<Companion>(true);
            Debug.LogWarning("companions[] array doesn't match scriptable object length, re-assigning.");
        }
        this.grids = this.gridGroup.GetComponentsInChildren<CompanionGridButton>(true);
    }

    public Companion GetCompanion(CompanionType companionType)
    {
        for (int i = 0; i < companions.Length; i++)
        {
            if (companions[i].type == companionType)
            {
                return companions[i];
            }
        }

        // An unknown type logs an error and falls back to the first companion rather than
        // returning null.
        Debug.LogError($"Could not find Companion object of type: {companionType}!\nReturning companions[0]");
        return companions[0];
    }

    void Start()
    {
        if (spawnCompanions)
        {
            UpdateVisibleCompanions();
        }
    }

    public bool CheckIfCompanionOwned(CompanionType companionType)
    {
        foreach (var companionOwned in Game.current.companionSaveDatas)
        {
            if (companionOwned.type == companionType)
            {
                return true;
            }
        }
        return false;
    }

    public CompanionData GetCompanionThatUnlocksThisSkill(SkillId skillId)
    {
        foreach (var datum in datas)
        {
            if (datum != null && datum.perkToUnlock == skillId)
            {
                return datum;
            }
        }

        return null;
    }

    bool IsPerkLockedBehindCompanion(SkillId skillId)
    {
        foreach (var datum in datas)
        {
            if (datum != null && datum.perkToUnlock == skillId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A skill that no companion unlocks counts as owned. Otherwise it is owned only when some
    /// companion in the save maps to it.
    /// </summary>
    public bool CheckIfSkillOwned(SkillId skillId)
    {
        if (IsPerkLockedBehindCompanion(skillId) == false)
        {
            return true;
        }

        foreach (var companion in Game.current.companionSaveDatas)
        {
            var data = GetData(companion.type);
            if (data != null)
            {
                if (data.perkToUnlock == skillId)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Counts unlock levels from the start up to the highest sentinel level beaten, stopping at the
    /// first one not reached, then caps the count at Ascension.BonusCompanions; e.g. a highest of
    /// 27 reaches 5 to 25, giving 5.
    /// </summary>
    public int GetCurrentBonusCompanionCount()
    {
        int count = 0;

        foreach (var level in unlockLevels)
        {
            if (Game.current.highestLevelNaturalSentinelDefeated < level)
            {
                break; // can't unlock anymore companions
            }
            
            count++;
            
        }
        return Mathf.Min(count, Ascension.BonusCompanions);
    }
    
    /// <summary>
    /// Slots earned so far: the free companions, then for each reached level two slots while its
    /// index is below Ascension.BonusCompanions and one slot after that. E.g. with BonusCompanions
    /// 2, no free slots and a highest of 15, the levels 5, 10 and 15 give 2 + 2 + 1 = 5.
    /// </summary>
    public int GetTargetCompanionsOwned()
    {
        int totalDefeated = Game.current.highestLevelNaturalSentinelDefeated;
        int companionSlotsUnlocked = 0;

        companionSlotsUnlocked += freeCompanions;

        for (int x = 0; x < unlockLevels.Length; x++)
        {
            int num = unlockLevels[x];
            if (totalDefeated < num)
            {
                break; // if sentinel 50 was beaten, but sentinel 25 was not, you don't get it.
            }

            if (x < Ascension.BonusCompanions)
            {
                companionSlotsUnlocked += 2;
            }
            else
            {
                companionSlotsUnlocked += 1;
            }
        }

        // During LoneFlock the total is forced to 5, whatever was earned.
        if (Game.current.IsDoingChallenge(ChallengeId.LoneFlock))
        {
            companionSlotsUnlocked = 5;
        }
        return companionSlotsUnlocked;
    }

    public int freeCompanions
    {
        get
        {
            int free = 0;
            // Claimed LoneFlock tiers 1 and 2 give one free slot each, so 0 to 2; while the
            // challenge runs the value is 5.
            for (int i = 1; i <= 2; i++)
            {
                free += Game.current.IsChallengeClaimed(ChallengeId.LoneFlock, i) ? 1 : 0;
            }

            if (Game.current.IsDoingChallenge(ChallengeId.LoneFlock))
            {
                free = 5;
            }
			return free;
        }
    }

    /// <summary>
    /// True while the save holds fewer companions than the earned slot count.
    /// </summary>
    public bool CanUnlockNextCompanion()
    {
        int getTargetCompanionsOwned = this.GetTargetCompanionsOwned();
        return Game.current.companionSaveDatas.Count < getTargetCompanionsOwned;
    }

    public void AddCompanion(CompanionType type)
    {
        var data = new CompanionSaveData
        {
            type = type
        };

        // No duplicate or slot check happens here; CanUnlockNextCompanion is the separate slot
        // test.
        Game.current.companionSaveDatas.Add(data);
        if (SP_PER_COMPANION > 0)
        {
            Inventory.instance.AddItem(ItemType.Skill_Point, SP_PER_COMPANION, true);
            Toolbox.instance.onGainedSP?.Invoke();
        }
        
        // The sound is skipped until the toolbox reports it has started.
        if (Toolbox.instance.hasStarted)
        {
            AudioPlayer.PlaySound(this.audioClip);
        }

        UpdateVisibleCompanions();
    }
    /// <summary>
    /// Hides every companion, then walks the save list in order. Each entry's scene companion is
    /// moved to the x and z of grid button i, keeps its own height, and is shown.
    /// </summary>
    public void UpdateVisibleCompanions()
    {
        foreach (var c in this.companions)
        {
            c.gameObject.SetActive(false);
        }
        int num = 0;
        for (int i = 0; i < Game.current.companionSaveDatas.Count; i++)
        {
            CompanionSaveData companionSaveData = Game.current.companionSaveDatas[i];
            for (int j = 0; j < this.companions.Length; j++)
            {
                if (this.companions[j].type == companionSaveData.type)
                {
                    if (i < this.grids.Length)
                    {
                        this.companions[j].transform.position = new Vector3(this.grids[i].transform.position.x, this.companions[j].transform.position.y, this.grids[i].transform.position.z);
                        this.companions[j].gameObject.SetActive(true);
                        num++;
                        break;
                    }
                    // Entries beyond the last grid slot stay hidden and only log a warning.
                    Debug.LogWarning(string.Format("Not enough grid slots to display companion: {0}", companionSaveData.type));
                    break;
                }
            }
            // With ShowLessCompanions on, placement stops once five are shown.
            if (num >= 5 && SaveLoad.settings.ShowLessCompanions)
            {
                break;
            }
        }
        // Eleven or more shown companions switch from vcam0 to vcam1 when the game data enables
        // it; this method never switches back.
        if (num >= 11 && Main.instance.gameData.zoomOutAt11Companions)
        {
            vcam0.SetActive(false);
            vcam1.SetActive(true);
        }
    }

    /// <summary>
    /// Stores the companion being placed and shows the grid; ExitBuildMode hides the grid and
    /// clears that field.
    /// </summary>
    public void EnterBuildMode(CompanionSaveData companionToBuild)
    {
        this.companionToBuild = companionToBuild;
        gridGroup.SetActive(true);
    }

    public void ExitBuildMode()
    {
        gridGroup.SetActive(false);
        this.companionToBuild = null;
    }

    /// <summary>
    /// None returns null quietly. Any other type without a data asset logs an error and also
    /// returns null, which is why CheckIfSkillOwned tests for null.
    /// </summary>
    public CompanionData GetData(CompanionType type)
    {
        if (type == CompanionType.None)
            return null;
        
        foreach (var data in datas)
        {
            if (data != null)
            {
                if (data.companionType == type)
                {
                    return data;
                }
            }
        }

        Debug.LogError($"CompanionData not found for type: {type}");

        return null;
    }
}

/// <summary>
/// Serializable so each entry is stored in the save's companion list.
/// </summary>
[Serializable]
public class CompanionSaveData
{
    public CompanionType type;
    public string name;
    public int level;
}
