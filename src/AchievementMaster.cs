[System.Serializable]
public class AchievementMaster {

	#region Types
	public enum eGroup
	{
		Album,
		Skin
	}

	// One achievement; TargetId is the package id for Album and the skin id for Skin.
	[System.Serializable]
	public class AchievementConditionTable
	{
		public int AchievementId;
		public eGroup Group;
		public int TargetId;
		public PlayerData.eGameLevel GameLevel;
		public string Title;
		public string Description;
		public string IconName;
	}
	#endregion

	#region Members
	public AchievementConditionTable[] table;
	#endregion
}
