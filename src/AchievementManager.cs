/*
 * Answers achievement lookups from a JSON table under Resources: rows of one group and target
 * ordered by id, with album rows also matched on game level, and the title, description and icon
 * name of one id. The table is parsed on the first lookup and kept in a static field for every
 * later call. Whether an id is achieved comes from PlayerPrefs, not from the table.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public static class AchievementManager {

	#region Members
	private static AchievementMaster master;
	#endregion

	#region Implements

	public static List<AchievementMaster.AchievementConditionTable> GetAlbumAchievementList(int packageId, PlayerData.eGameLevel level, AchievementMaster.eGroup group)
	{
		return GetTable().Where(a => a.Group == group && a.TargetId == packageId && a.GameLevel == level).OrderBy(a => a.AchievementId).ToList();
	}

	public static List<AchievementMaster.AchievementConditionTable> GetSingleAchievementList(int id, AchievementMaster.eGroup group)
	{
		return GetTable().Where(a => a.Group == group && a.TargetId == id).OrderBy(a => a.AchievementId).ToList();
	}

	// An achievement is achieved when its PlayerPrefs int is 1.
	public static bool IsAchieved(int achievementId)
	{
		return PlayerPrefs.GetInt("Achievement_" + achievementId) == 1;
	}

	public static string GetTitle(int achievementId)
	{
		return GetAchievement(achievementId).Title;
	}

	public static string GetDescription(int achievementId)
	{
		return GetAchievement(achievementId).Description;
	}

	public static string GetIconName(int achievementId)
	{
		return GetAchievement(achievementId).IconName;
	}

	private static AchievementMaster.AchievementConditionTable GetAchievement(int achievementId)
	{
		// First throws when no row has the id, so the title, description and icon lookups need an
		// id that is in the table.
		return GetTable().First(a => a.AchievementId == achievementId);
	}

	private static AchievementMaster.AchievementConditionTable[] GetTable()
	{
		if (master == null)
			master = JsonUtility.FromJson<AchievementMaster>(Resources.Load<TextAsset>("Master/AchievementMaster").text);
		return master.table;
	}

	#endregion
}
