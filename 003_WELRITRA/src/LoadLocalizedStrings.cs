/*
 * Generic base for singleton string loaders, where the self-referencing type parameter gives each
 * subclass its own static instance of its own type. It caches the current StringTable each time
 * the localized table reports a change. GetLocalizedString returns the key itself when
 * localization is off, when fast play mode is on, or when no table has arrived yet.
 */
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables; 
using UnityEngine.Localization;


public class LoadLocalizedStrings<T> : MonoBehaviour where T : LoadLocalizedStrings<T>
{
    public static T instance { get; protected set; }
    [HideInInspector]
    public string stringTableCollectionName = "";

    public LocalizedStringTable localizedStringTable = new LocalizedStringTable { TableReference = "GeneralTable" };
    public StringTable stringTable;

    protected void OnEnable()
    {
        // instance is assigned here rather than in Awake, so it is unset until the component is
        // first enabled.
        instance = (T)this;

        localizedStringTable.TableChanged += SetCurrentLocaleStringTable;
    }
    protected void OnDisable()
    {
        localizedStringTable.TableChanged -= SetCurrentLocaleStringTable;
    }

    protected void SetCurrentLocaleStringTable(StringTable newTable)
    {
        stringTable = newTable;
    }
    public string GetLocalizedString(string entryName)
    {
        if (!Game.useLocalization || Main.instance.enterPlayModeData.isFastPlayMode) return entryName;

        if (stringTable == null) return entryName;
        StringTableEntry entry = stringTable.GetEntry(entryName);
        // A key missing from a loaded table yields an empty string, not the key.
        return entry != null ? entry.GetLocalizedString() : "";
    }
}


public class LoadPerkStrings : LoadLocalizedStrings<LoadPerkStrings>
{

    void Awake()
    {
        stringTableCollectionName = "SkillTable";
    }

    public static string GetKey(string key)
    {
        if (Game.useLocalization) return instance.GetLocalizedString(key);
        return key;
    }
    public static string GetName(int skillId)
    {
        // The D3 format pads the id to three digits, so skill 7 looks up "perkName007".
        return instance.GetLocalizedString($"perkName{skillId:D3}");
    }
    public static string GetDesc(int skillId)
    {
        return instance.GetLocalizedString($"perkDesc{skillId:D3}");
    }
    public static string GetEffect(int skillId)
    {
        return instance.GetLocalizedString($"perkEffect{skillId:D3}");
    }
    public static string GetWizardSkillEffect2(int skillId)
    {
        return instance.GetLocalizedString($"perkEffect2{skillId:D3}");
    }
    public static string GetPotionName(BuffType buffType)
    {
        return instance.GetLocalizedString(buffType.ToString());
    }
}
