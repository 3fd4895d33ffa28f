using UnityEngine;

[CreateAssetMenu(fileName = "EnterPlayModeData", menuName = "ScriptableObjects/EnterPlayModeData")]
public class EnterPlayModeData : ScriptableObject
{
    [SerializeField]
	[Tooltip("Tick this to enter play mode faster. Some functionality will be lost.")]
	public bool isFastPlayMode;
    /// <summary>
    /// game holds the save data when saveAndLoadFromScriptableObject is ticked.
    /// </summary>
    public bool saveAndLoadFromScriptableObject;
    public Game game;
    public bool debugLog;
    /// <summary>
    /// Whether the game scene holds the grid group, so its leftover grid objects are cleaned up.
    /// </summary>
    public bool hasGridGroup = true;
}
