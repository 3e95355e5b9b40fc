/// <summary>
/// Holds the Resources path of the achievement icon atlas.
/// </summary>
public static class Global {

	#region Resources
	public const string achievementIconAtlasImage = "Atlas/AchievementIcon";
	#endregion
}
