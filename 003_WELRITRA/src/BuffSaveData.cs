/// <summary>
/// Serializable record of a buff's type, remaining duration, level and origin; isFromWizardSkill
/// aliases isFromSkill.
/// </summary>
[System.Serializable]
public class BuffSaveData
{
    public BuffType buffType;
    public float durationLeft;
    public int level;

    public bool isFromSkill;
    public bool isFromWizardSkill { get { return isFromSkill; } set { isFromSkill = value; } }
}
