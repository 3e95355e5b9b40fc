// The Unity player's part: builds each screen's objects, runs the frames, presses the buttons, prints what shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
	#region Members
	/// <summary>
	/// These flags cover instance members of any visibility, so Set can write private serialized
	/// fields and Frame can call private Start, Update and OnGUI.
	/// </summary>
	const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	/// <summary>
	/// Holds the behaviours already sent Start; Add returns true only the first time, so each
	/// behaviour gets Start once.
	/// </summary>
	static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
	/// <summary>
	/// Holds the lines written by the staging events that SceneTool hooks up; Enter hands them out,
	/// then clears them.
	/// </summary>
	static readonly List<string> staging = new List<string>();
	#endregion

	public static void Main(string[] args) {
		// An argument replaces the default, which is the file URI of the local
		// stubs/AssetBundleTest folder, ending in a slash.
		string server = args.Length > 0 ? args[0] : new Uri(Path.GetFullPath("stubs/AssetBundleTest") + "/").AbsoluteUri;
		// Ids 1, 2, 11 and 12 are saved as achieved, and ids 3 to 10 as not achieved.
		SaveAchieved(1, 2, 11, 12);
		Load("1. Achievements");
		Achievement().SetSingleAchievement(1);
		Achievement().SetMultiAchievement(101, AchievementMaster.eGroup.Skin);
		AchievementContent album = Achievement();
		album.SetMultiAchievement(1, AchievementMaster.eGroup.Album, PlayerData.eGameLevel.NORMAL);
		Print(UnityEngine.Object.FindObjectsOfType<AchievementContent>().SelectMany(Show));
		// Method.Name gives the printed label, e.g. OnOpener; each press is followed by frames
		// until the list has rows again.
		foreach (Action press in new Action[] { album.OnOpener, album.OnCloser }) {
			Print(press.Method.Name + " pressed");
			press();
			RunUntilRows(album);
			Print(Show(album));
		}

		Load("2. Platforms");
		List<ActivePlatformObject> platforms = Platforms();
		Print(Shown(platforms));
		Print("None set to All");
		// Index 1 is None, because Enum.GetValues keeps declaration order; one Frame then runs
		// Update before the objects are printed again.
		Set(platforms[1], "activePlatform", eActivePlatform.All);
		Frame();
		Print(Shown(platforms));

		Load("3. Scenes");
		// The tool is made before OutGame exists; OutGame then loads in Single mode and destroys
		// it along with every other object.
		SceneTool("Home", true, false);
		Print("scenes: " + LoadedScenes());
		OutGame();
		Print(Enter("Home", true, false));
		Print(Enter("Shop", false, true));

		foreach (bool existing in new[] { true, false }) {
			Load("4. EventSystem, " + (existing ? "one in the scene" : "none in the scene"));
			Print("EventSystem objects: " + EventSystem(existing));
		}
		Load("4. Camera");
		Print(OutGameCamera());

		Load("5. AssetBundle test from " + server);
		AssetBundleTest assetBundleTest = AssetBundleScreen(server);
		assetBundleTest.OnLoadImage();
		assetBundleTest.OnLoadImage2();
		Print(Show(assetBundleTest.image));
		Frame();

		Load("6. CPK test from " + server);
		CpkTest cpkTest = CpkScreen(server);
		Print(Show(cpkTest.image));
		cpkTest.gameObject.SetActive(false);
	}

	#region Player

	public static void Load(string scene) {
		Console.WriteLine("== " + scene);
		SceneManager.LoadScene(scene, LoadSceneMode.Single);
	}

	// A new object of the scene; under an inactive parent it is a prefab.
	public static GameObject Make(string name, GameObject parent = null) {
		var gameObject = new GameObject(name);
		gameObject.transform.SetParent(parent?.transform);
		return gameObject;
	}

	// Adds the component and sets its serialized fields (name, value pairs) before the object is active.
	public static T Add<T>(GameObject gameObject, params object[] fields) where T : Component, new() {
		bool active = gameObject.activeSelf;
		// The object stays inactive while the component is added, so no Awake or OnEnable arrives
		// before the fields are set. Restoring the old state sends them with the fields in place,
		// unless the object or a parent is inactive.
		gameObject.SetActive(false);
		T component = gameObject.AddComponent<T>();
		// Fields come in pairs: indexes 0 and 1 set one field, 2 and 3 the next.
		for (int i = 0; i < fields.Length; i += 2)
			Set(component, (string)fields[i], fields[i + 1]);
		gameObject.SetActive(active);
		return component;
	}

	/// <summary>
	/// Finds the field on the runtime type; a private field of a base class is not found, and an
	/// unknown name throws NullReferenceException.
	/// </summary>
	public static void Set(object target, string field, object value) => target.GetType().GetField(field, members).SetValue(target, value);

	// Start before a behaviour's first Update, then Update and OnGUI on every active behaviour.
	public static void Frame() {
		// Every Update comes before any OnGUI. Each pass takes a fresh list, so a behaviour made
		// during Update gets its Start in the OnGUI pass.
		foreach (string message in new[] { "Update", "OnGUI" }) {
			foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(b => b && b.enabled)) {
				if (started.Add(behaviour))
					behaviour.GetType().GetMethod("Start", members)?.Invoke(behaviour, null);
				behaviour.GetType().GetMethod(message, members)?.Invoke(behaviour, null);
			}
		}
	}

	/// <summary>
	/// Only ids 1 to 12 are written, and any earlier value for them is replaced.
	/// </summary>
	public static void SaveAchieved(params int[] achieved) {
		for (int id = 1; id <= 12; id++)
			PlayerPrefs.SetInt("Achievement_" + id, achieved.Contains(id) ? 1 : 0);
	}

	static void Print(IEnumerable<string> lines) {
		foreach (string line in lines)
			Print(line);
	}

	static void Print(string line) => Console.WriteLine("  " + line);

	static string Shown(Transform transform) => transform.gameObject.activeSelf ? "shown" : "hidden";

	#endregion

	#region Screens

	// Children: List, Opener, Closer.
	public static AchievementContent Achievement() {
		// The row template sits under an inactive object, so it gets no Awake and
		// FindObjectsOfType skips it.
		GameObject prefabs = Make("Prefabs");
		prefabs.SetActive(false);
		GameObject row = Make("AchievementDetail", prefabs);
		Add<AchievementDetail>(row, "title", Make("Title", row).AddComponent<Text>(), "description", Make("Description", row).AddComponent<Text>(),
			"iconImage", Make("Icon", row).AddComponent<Image>(), "lockImage", Make("Lock", row).AddComponent<Image>());
		GameObject root = Make("AchievementContent");
		// List comes first, before Opener and Closer, because Show and RunUntilRows read the
		// children by index; list and listRect get the same transform.
		Transform list = Make("List", root).transform;
		return Add<AchievementContent>(root, "content", row, "opener", Make("Opener", root), "closer", Make("Closer", root),
			"layout", Add<LayoutElement>(root, "minHeight", 150f), "list", list, "listRect", list);
	}

	public static List<string> Show(AchievementContent content) {
		Transform list = content.transform.GetChild(0);
		var lines = new List<string> { "opener " + Shown(content.transform.GetChild(1)) + ", closer " + Shown(content.transform.GetChild(2)) + ", height " + content.GetComponent<LayoutElement>().minHeight };
		for (int i = 0; i < list.childCount; i++) {
			Transform row = list.GetChild(i);
			// Children by index are title, description, icon and lock Image; locked is added only
			// while that Image is present and not destroyed.
			lines.Add(row.GetChild(0).GetComponent<Text>().text + " | " + row.GetChild(1).GetComponent<Text>().text + " | icon " + row.GetChild(2).GetComponent<Image>().sprite?.name + (row.GetChild(3).GetComponent<Image>() ? " | locked" : ""));
		}
		return lines;
	}

	// Runs frames until the list holds rows again, as at the end of an animation.
	public static void RunUntilRows(AchievementContent content) {
		// Stops after 100 frames even if the list is still empty.
		for (int frame = 0; frame < 100 && content.transform.GetChild(0).childCount == 0; frame++)
			Frame();
	}

	/// <summary>
	/// Makes one object per enum value, in declaration order; each object's only child is its one
	/// activeGameObjects entry.
	/// </summary>
	public static List<ActivePlatformObject> Platforms() => Enum.GetValues<eActivePlatform>().Select(platform => {
		GameObject gameObject = Make(platform + " platform");
		return Add<ActivePlatformObject>(gameObject, "activePlatform", platform, "activeGameObjects", new List<GameObject> { Make(platform + " object", gameObject) });
	}).ToList();

	public static IEnumerable<string> Shown(List<ActivePlatformObject> platforms) => platforms.Select(p => p.transform.GetChild(0).gameObject.name + " " + Shown(p.transform.GetChild(0)));

	// The AddSceneTool of a scene, whose staging events write a line.
	public static AddSceneTool SceneTool(string scene, bool useFooter, bool useHeader) {
		var entry = new UnityEvent();
		entry.AddListener(() => staging.Add(scene + " entry staging"));
		var exit = new UnityEvent();
		exit.AddListener(() => staging.Add(scene + " exit staging"));
		// The tool wakes with its scene name, events and header and footer flags already set.
		return Add<AddSceneTool>(Make(scene + " AddSceneTool"), "sceanName", scene, "evEntryScreenStaging", entry,
			"evExitScreenStaging", exit, "useFooter", useFooter, "useHeader", useHeader);
	}

	public static void OutGame() {
		// Single mode destroys every object and leaves only OutGame loaded; Header then becomes
		// child 0 and Footer child 1.
		SceneManager.LoadScene("OutGame", LoadSceneMode.Single);
		GameObject root = Make("OutGameScene");
		Add<OutGameScene>(root, "header", Make("Header", root), "footer", Make("Footer", root));
	}

	public static List<string> Enter(string scene, bool useFooter, bool useHeader) {
		SceneManager.LoadScene(scene, LoadSceneMode.Additive);
		SceneTool(scene, useFooter, useHeader);
		Frame();
		Transform outGame = GameObject.Find("OutGameScene").transform;
		// Staging lines come first, in the order the events fired; clearing them keeps them out of
		// the next call.
		var shown = new List<string>(staging) { "header " + Shown(outGame.GetChild(0)) + ", footer " + Shown(outGame.GetChild(1)), "scenes: " + LoadedScenes() };
		staging.Clear();
		return shown;
	}

	/// <summary>
	/// The names are checked in this fixed order, so the text does not follow load order.
	/// </summary>
	public static string LoadedScenes() => string.Join(", ", new[] { "OutGame", "Home", "Shop" }.Where(n => SceneManager.GetSceneByName(n).isLoaded));

	public static string EventSystem(bool existing) {
		GameObject prefabs = Make("Prefabs");
		prefabs.SetActive(false);
		// With existing set, a bare object named EventSystem is made; the prefab of the same name
		// sits under the inactive Prefabs.
		if (existing)
			Make("EventSystem");
		Add<AttachEventSystem>(Make("AttachEventSystem"), "eventSystemPrefab", Make("EventSystem", prefabs));
		Frame();
		// Only active objects are counted, so the prefab is left out; a copy made by Instantiate
		// shows as EventSystem(Clone).
		return string.Join(", ", UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject.name).Where(n => n.StartsWith("EventSystem")));
	}

	public static string OutGameCamera() {
		GameObject shared = Make("OutGameCamera");
		// The shared camera is tagged OutGameCamera; the result shows which camera the canvas ends
		// with and whether its own camera is still enabled.
		shared.tag = "OutGameCamera";
		shared.AddComponent<Camera>();
		GameObject canvasObject = Make("Canvas");
		Camera own = Make("Camera", canvasObject).AddComponent<Camera>();
		Canvas canvas = Add<Canvas>(canvasObject, "worldCamera", own);
		canvasObject.AddComponent<AttachOutGame2DCamera>();
		Frame();
		return "canvas camera: " + canvas.worldCamera.gameObject.name + ", own camera enabled: " + own.enabled;
	}

	public static AssetBundleTest AssetBundleScreen(string server)
		=> Add<AssetBundleTest>(Make("AssetBundleTest"), "image", Make("Image").AddComponent<Image>(), "remoteUrl", server);

	public static CpkTest CpkScreen(string server) {
		CpkTest cpkTest = Add<CpkTest>(Make("CpkTest"), "image", Make("Image").AddComponent<Image>(), "remoteUrl", server);
		cpkTest.OnClickInstallButton();
		return cpkTest;
	}

	public static string Show(Image image) {
		Sprite sprite = image.sprite;
		// A null or destroyed sprite reads as no sprite.
		return sprite ? "sprite '" + sprite.name + "', rect " + sprite.rect + ", texture " + sprite.texture.width + "x" + sprite.texture.height : "no sprite";
	}

	#endregion
}
