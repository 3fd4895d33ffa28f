/*
 * Looks up achievement text in the "AchievementTable" string table and returns each result
 * unchanged. Names and descriptions use the save index padded to three digits, so index 7 reads
 * "achievementName007".
 */
using DevLocker.Utils;

public class LoadAchievementStrings : LoadLocalizedStrings<LoadAchievementStrings>
{
	private void Awake()
	{
		stringTableCollectionName = "AchievementTable";
	}

	public static string GetKey(string key)
	{
		return instance.GetLocalizedString(key);
	}

	public static string GetAchievementName(int saveIndex)
	{
		return instance.GetLocalizedString($"achievementName{saveIndex:D3}");
	}

	public static string GetAchievementDescription(int saveIndex)
	{
		return instance.GetLocalizedString($"achievementDesc{saveIndex:D3}");
	}
}
