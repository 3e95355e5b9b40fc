/*
 * Swaps which added scene the out-game frame shows: the previous tool is staged out and its scene
 * unloaded, header and footer are toggled, then the new tool is staged in and recorded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// The out-game frame around the scene that enters it.
public class OutGameScene : MonoBehaviour {

	#region Inspector
	[SerializeField]
	GameObject header;
	[SerializeField]
	GameObject footer;
	#endregion

	#region Members
	private static OutGameScene instance;
	private AddSceneTool currentTool;
	#endregion

	#region Unity
	void Awake()
	{
		// The most recently awakened instance wins.
		instance = this;
	}
	#endregion

	#region Implements

	// Does nothing while no out-game scene is awake.
	public static void RequestEntryScene(AddSceneTool tool, bool useFooter, bool useHeader)
	{
		if (!instance)
			return;
		if (instance.currentTool != null)
		{
			instance.currentTool.OnExitScreenStaging();
			// The unload is not awaited, so the new tool stages in while the old scene may still
			// be unloading.
			SceneManager.UnloadSceneAsync(instance.currentTool.GetSceneName());
		}
		instance.footer.SetActive(useFooter);
		instance.header.SetActive(useHeader);
		tool.OnEntryScreenStaging();
		// Recorded so the next request can stage out and unload this tool's scene.
		instance.currentTool = tool;
	}

	#endregion
}
