/// <summary>
/// Platform choices; All is value 0, so an unset field means All.
/// </summary>
public enum eActivePlatform
{
	All,
	None,
	Android,
	iOS,
	UnityEditor
}
