/*
 * Checks for the OutGame base scene and reloads it beneath another scene.
 */
using UnityEngine.SceneManagement;

public static class SceneChanger {

	#region Members
	private const string outGameSceneName = "OutGame";
	#endregion

	#region Implements

	public static bool ExistOutGameScene()
	{
		return SceneManager.GetSceneByName(outGameSceneName).isLoaded;
	}

	public static void ChangeScene(string sceneName)
	{
		// Single mode first unloads every scene, so only OutGame and sceneName remain.
		SceneManager.LoadScene(outGameSceneName, LoadSceneMode.Single);
		SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
	}

	#endregion
}
