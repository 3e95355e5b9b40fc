/// <summary>
/// Holds the game levels that album achievements are picked by.
/// </summary>
public class PlayerData {

	#region Types
	public enum eGameLevel
	{
		EASY,
		NORMAL,
		HARD,
		ENDLESS
	}
	#endregion
}
