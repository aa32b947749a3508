/*
 * Drives the Menu scene through World's text commands and checks that Save writes progress to
 * PlayerPrefs under "SaveData" on pause and quit, reads it back, and falls back to defaults when
 * the stored text is empty or malformed. Each test begins with World.Load, which deletes the
 * stored prefs file and installs fresh progress, so one test's saves do not feed the next.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Returns the raw serialized text, so assertions match a fragment such as "stageIndex":3
	/// rather than a parsed value.
	/// </summary>
	static string Stored() { return PlayerPrefs.GetString("SaveData"); }

	[Fact]
	public void ProgressIsSavedOnPauseAndQuitAndReadBack()
	{
		World.Load("Menu");
		World.Do("wait 0.02");
		Save.data.stageIndex = 3;
		World.Do("pause");
		Assert.Contains("\"stageIndex\":3", Stored());
		Save.data.stageIndex = 5;
		World.Do("quit");
		// Clearing data before DataLoad proves the 5 comes from what quit wrote to storage, not
		// from the object still in memory.
		Save.data = null;
		Save.DataLoad();
		Assert.Equal(5, Save.data.stageIndex);
	}

	[Fact]
	public void EmptyOrBrokenStoredDataLoadsAsDefaults()
	{
		World.Load("Menu");
		// Both an empty string and a truncated object must yield stage 0 and language -1.
		foreach (string stored in new[] { "", "{\"stageIndex\":" })
		{
			PlayerPrefs.SetString("SaveData", stored);
			Save.data = null;
			Save.DataLoad();
			Assert.Equal(0, Save.data.stageIndex);
			Assert.Equal(-1, Save.data.langauge);
		}
	}

	[Fact]
	public void OneSaveLivesOnAcrossALoadAndStillSaves()
	{
		// Stage 2 is set before the Game load, so a surviving Save shows as that value still being
		// 2.
		World.Load("Menu", 2);
		World.Do("load Game", "wait 0.02");
		Assert.Single(GameObject.all, o => o.GetComponent<Save>() != null);
		Assert.Equal(2, Save.data.stageIndex);
		World.Do("pause");
		Assert.Contains("\"stageIndex\":2", Stored());
	}

	[Fact]
	public void ChosenLanguageHidesTheChooserAndStaysChosen()
	{
		World.Load("Menu");
		World.Do("wait 0.02");
		GameObject chooser = Host.Find("Menu/ChooseLanguage");
		Assert.True(chooser.activeSelf);
		World.Do("touch 200 0", "wait 0.02", "release", "wait 0.02");
		Assert.True(Save.isJapanese);
		Assert.False(chooser.activeSelf);
		World.Do("quit");
		// Reloading from storage and then the Menu checks that the choice persisted and keeps the
		// chooser hidden.
		Save.data = null;
		Save.DataLoad();
		World.Do("load Menu", "wait 0.02");
		Assert.False(Host.Find("Menu/ChooseLanguage").activeSelf);
	}

	[Fact]
	public void MenuButtonsOpenTheBlogQuitWithASaveAndStartTheGame()
	{
		World.Load("Menu");
		World.Do("wait 0.02");
		string log = World.Capture("touch 0 -100", "wait 0.02", "release", "wait 0.02");
		Assert.Contains("OpenURL http://ameblo.jp/allenia/", log);
		// Reset so the next assertion reflects only the tap at (0, -400).
		Application.hasQuit = false;
		Save.data.stageIndex = 4;
		World.Do("touch 0 -400", "wait 0.02", "release", "wait 0.02");
		Assert.True(Application.hasQuit);
		Assert.Contains("\"stageIndex\":4", Stored());
		World.Do("touch 0 0", "wait 0.02", "release", "wait 0.02");
		Assert.Equal("Game", Application.loadedLevelName);
	}
}
