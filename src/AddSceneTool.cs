/*
 * Moves straight to its own scene name when no out-game scene exists. Otherwise it registers
 * itself with OutGameScene once, passing whether a footer and a header are wanted. The staging
 * events and the scene name are exposed to whatever receives it.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 生成されているシーンに指定されたシーンを追加する
/// </summary>
public class AddSceneTool : MonoBehaviour
{
	[SerializeField, Tooltip("追加ロードしたシーン名")]
	string sceanName;


	
	[SerializeField,Tooltip("シーン開始演出処理")]
	UnityEvent evEntryScreenStaging;
	

	[SerializeField,Tooltip("シーン終了演出処理")]
	UnityEvent evExitScreenStaging;

	[SerializeField, Tooltip("フッターが追加される")]

	bool useFooter;
	[SerializeField, Tooltip("ヘッダーが追加される")]
	bool useHeader;
	#region Unity

	/// <summary>
	/// アウトゲームシーンが存在しなければ指定されたシーンに遷移する
	/// </summary>
	void Awake()
	{
		if (!SceneChanger.ExistOutGameScene())
		{
			SceneChanger.ChangeScene(sceanName);
		}
	}

	/// <summary>
	/// 一度だけシーンの追加をリクエストする
	/// </summary>
	void Update()
	{
		if (isEntried)
		{
			return;
		}
		isEntried = true;
		
		OutGameScene.RequestEntryScene(this, useFooter , useHeader);
	}

	#endregion

	#region public

	/// <summary>
	/// シーン開始演出を実行する
	/// </summary>
	public void OnEntryScreenStaging()
	{
		evEntryScreenStaging.Invoke();
	}

	/// <summary>
	/// シーン終了演出を実行する
	/// </summary>
	public void OnExitScreenStaging()
	{
		evExitScreenStaging.Invoke();
	}

	public string GetSceneName()
	{
		return sceanName;
	}
	#endregion

	#region private
	/// <summary>
	/// Set on the first Update and never cleared here, so the entry request goes out once for each
	/// component lifetime.
	/// </summary>
	bool isEntried = false;
	#endregion
}
