// One class, so that the tests run in turn on the static scene.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using Xunit;
using static Program;

public class GameTests {
	/// <summary>
	/// This is the row a closed album is expected to show for package 1 at NORMAL, under the state
	/// the constructor saves.
	/// </summary>
	const string thirdRow = "Clear III | Clear 5 songs | icon icon_clear | locked";
	static readonly string[] closed = { "opener shown, closer hidden, height 150", thirdRow };

	/// <summary>
	/// Runs before each test: the Single load destroys the last test's objects and loaded scenes,
	/// and SaveAchieved resets ids 1 to 12, whose values stay in memory across tests.
	/// </summary>
	public GameTests() {
		SceneManager.LoadScene("Test", LoadSceneMode.Single);
		SaveAchieved(1, 2, 11, 12);
	}

	static AchievementContent Album() {
		AchievementContent album = Achievement();
		album.SetMultiAchievement(1, AchievementMaster.eGroup.Album, PlayerData.eGameLevel.NORMAL);
		return album;
	}

	/// <summary>
	/// Reads the screen's private bindId; the tests treat 0 as not bound.
	/// </summary>
	static uint BindId(CpkTest screen) => (uint)typeof(CpkTest).GetField("bindId", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(screen);

	[Fact]
	public void SingleRowShowsTheAchievementWithoutLockWhenAchieved() {
		AchievementContent single = Achievement();
		single.SetSingleAchievement(1);
		Assert.Equal("Clear I | Clear 1 song | icon icon_clear", Show(single)[1]);
	}

	[Fact]
	public void GroupRowShowsTheFirstUnachievedOrTheLastEntry() {
		Assert.Equal(closed, Show(Album()));
		AchievementContent skin = Achievement();
		skin.SetMultiAchievement(101, AchievementMaster.eGroup.Skin);
		Assert.Equal("Red II | Play 50 times | icon icon_skin", Show(skin)[1]);
	}

	[Fact]
	public void OpeningShowsARowForEachEntryAndIgnoresTheCloser() {
		AchievementContent album = Album();
		album.OnOpener();
		// The closer is pressed one frame after the opener, and the test expects that press to be
		// ignored.
		Frame();
		album.OnCloser();
		RunUntilRows(album);
		List<string> shown = Show(album);
		Assert.Equal("opener hidden, closer shown, height 600", shown[0]);
		Assert.Equal(new[] { "Clear I", "Clear II", "Clear III", "Full Combo" }, shown.Skip(1).Select(row => row.Split(" | ")[0]));
	}

	[Fact]
	public void ClosingShowsOneRowAgainAndIgnoresTheOpener() {
		AchievementContent album = Album();
		album.OnOpener();
		RunUntilRows(album);
		album.OnCloser();
		Frame();
		// The opener, pressed one frame after the closer, is expected to be ignored.
		album.OnOpener();
		RunUntilRows(album);
		Assert.Equal(closed, Show(album));
	}

	[Fact]
	public void PlatformObjectsAreShownOnlyForAllAndReappliedOnChange() {
		List<ActivePlatformObject> platforms = Platforms();
		Assert.Equal(new[] { "All object shown" }, Shown(platforms).Where(line => line.EndsWith(" shown")));
		// Index 0 is All; switching it to None and running one frame is expected to hide its
		// object.
		Set(platforms[0], "activePlatform", eActivePlatform.None);
		Frame();
		Assert.DoesNotContain("All object shown", Shown(platforms));
	}

	[Fact]
	public void SceneEntryLoadsTheSceneAndRunsTheStaging() {
		// The tool alone is expected to leave OutGame and Home loaded.
		SceneTool("Home", true, false);
		Assert.Equal("OutGame, Home", LoadedScenes());
		OutGame();
		Assert.Equal(new[] { "Home entry staging", "header hidden, footer shown", "scenes: OutGame, Home" }, Enter("Home", true, false));
		// Leaving Home for Shop is expected to run Home's exit staging before Shop's entry
		// staging.
		Assert.Equal(new[] { "Home exit staging", "Shop entry staging", "header shown, footer hidden", "scenes: OutGame, Shop" }, Enter("Shop", false, true));
	}

	[Fact]
	public void EventSystemIsMadeOnlyWhenNoneIsNamedSo() {
		Assert.Equal("EventSystem", EventSystem(true));
		// Clears the first case's EventSystem before the case with none.
		SceneManager.LoadScene("Test", LoadSceneMode.Single);
		Assert.Equal("EventSystem(Clone)", EventSystem(false));
	}

	[Fact]
	public void CanvasTakesTheOutGameCamera() {
		Assert.Equal("canvas camera: OutGameCamera, own camera enabled: False", OutGameCamera());
	}

	[Theory]
	[InlineData("AssetBundleTest", "sprite 'bg_title_01'")]
	[InlineData("missing", "no sprite")]
	public void AssetBundleScreenShowsTheTitleBackground(string folder, string shown) {
		// Builds a folder URI ending in a slash; the missing folder is expected to leave no
		// sprite.
		AssetBundleTest screen = AssetBundleScreen(new Uri(Path.Combine(AppContext.BaseDirectory, folder) + "/").AbsoluteUri);
		foreach (Action press in new Action[] { screen.OnLoadImage, screen.OnLoadImage2 }) {
			// The sprite is cleared before each press, so a sprite left from the earlier press
			// cannot pass the check.
			screen.image.sprite = null;
			press();
			Assert.StartsWith(shown, Show(screen.image));
		}
	}

	[Fact]
	public void CpkScreenShowsTheImageAndUnbindsWhenDeactivated() {
		// Deleting a file that does not exist does not throw, so this line also works on a first
		// run.
		File.Delete(Path.Combine(CriWare.installTargetPath, "test.cpk"));
		CpkTest screen = CpkScreen(Path.Combine(AppContext.BaseDirectory, "AssetBundleTest"));
		Assert.EndsWith("width = 1440, height = 1920 }, texture 1440x1920", Show(screen.image));
		Assert.NotEqual(0u, BindId(screen));
		// Deactivating the screen is expected to unbind it and reset bindId to 0.
		screen.gameObject.SetActive(false);
		Assert.Equal(0u, BindId(screen));
	}

	[Fact]
	public void CpkThatCannotBeBoundLeavesNoSprite() {
		string folder = Directory.CreateTempSubdirectory().FullName;
		// Plain text is not a zip archive, so the stub's BindCpk sets an error and leaves the
		// request's bind id at 0.
		File.WriteAllText(Path.Combine(folder, "test.cpk"), "not a CPK");
		CpkTest screen = CpkScreen(folder);
		Assert.Equal("no sprite", Show(screen.image));
		Assert.Equal(0u, BindId(screen));
	}
}
