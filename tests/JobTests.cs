// One test a job of the game, through the scenes the start builds, then the rules they rest on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// xUnit makes a new instance for each test, so the constructor resets state before every test.
/// Tests run one at a time because they share the engine's static state.
/// </summary>
public class JobTests
{
	/// <summary>
	/// Collects standard error, where ads, analytics, OpenURL, PlayClipAtPoint and Quit write their
	/// lines.
	/// </summary>
	readonly StringWriter log = new StringWriter ();

	public JobTests ()
	{
		// Prefs are cleared before Start so the menu's first run finds no saved values. Standard
		// error is redirected first, so the first scene's analytics line is captured.
		PlayerPrefs.Saved.Clear ();
		Console.SetError (log);
		Host.Start ();
	}

	/// <summary>
	/// Host.Run prints a failing command instead of throwing, so a bad command only shows up as a
	/// failed assertion later.
	/// </summary>
	static void Do (params string[] lines)
	{
		foreach (string line in lines)
			Host.Run (line);
	}

	/// <summary>
	/// Last returns the most recently made object of that name, which matters for repeated names
	/// such as Coin.
	/// </summary>
	static GameObject O (string name) => Engine.Objects.Last (o => o.name == name);
	static bool On (string name) => O (name).activeSelf;
	/// <summary>
	/// Index i picks a Text by the order it was added: on Des_Panel, 0 is the level line and 1 is
	/// the description.
	/// </summary>
	static string Text (string name, int i = 0) => O (name).GetComponents<Text> () [i].text;
	static float Y (string name) => O (name).transform.eulerAngles.y;
	/// <summary>
	/// Counts matching lines over everything logged since the constructor ran.
	/// </summary>
	int Lines (string start) => log.ToString ().Split ('\n').Count (l => l.StartsWith (start));

	// From the menu, with levels up to n open, picks level n and starts it.
	static void Play (int n)
	{
		// Setting Level to n opens levels up to n. Each wait lets frames run, and a requested
		// scene load takes place at the end of a frame, so Start_Btn_Fnc reaches the gameplay
		// scene.
		PlayerPrefs.SetInt ("Level", n);
		Do ("click Play_Button_Fnc", "wait 0.1", "click Levels_Fnc " + n, "wait 0.1", "click Start_Btn_Fnc");
	}

	/// <summary>
	/// Park must be entered before Dest is stayed in, and the wait lets the pass show.
	/// </summary>
	static void Park () => Do ("enter Park", "stay Dest", "wait 0.1");

	[Fact]
	public void FirstRunSavesDefaultsAndLaterLoadsKeepThem ()
	{
		// Keys appear in sorted order, with every value written on the first run.
		Assert.Equal ("BGMusic=1 BtnSound=1 Cur_Level=1 Level=1 PlayCount=1", string.Join (" ", PlayerPrefs.Saved.Select (p => p.Key + "=" + p.Value)));
		Assert.True (On ("Sound") && On ("SoundON") && !On ("SoundOFF") && On ("Music"));
		PlayerPrefs.SetInt ("BtnSound", 0);
		PlayerPrefs.SetInt ("Level", 4);
		// A second menu load keeps the saved values: Level stays 4, and BtnSound 0 turns Sound and
		// SoundON off.
		Host.Start ();
		Assert.Equal (4, PlayerPrefs.GetInt ("Level"));
		Assert.True (!On ("Sound") && !On ("SoundON") && On ("SoundOFF") && On ("Music"));
	}

	[Fact]
	public void TogglesSaveAndSwapButtons ()
	{
		Do ("click MusicON_Fnc", "click SoundON_Fnc");
		Assert.Equal (0, PlayerPrefs.GetInt ("BGMusic") + PlayerPrefs.GetInt ("BtnSound"));
		Assert.True (!On ("Music") && !On ("MusicON") && On ("MusicOFF") && !On ("Sound") && On ("SoundOFF"));
		Do ("click MusicOFF_Fnc", "click SoundOFF_Fnc");
		Assert.Equal (2, PlayerPrefs.GetInt ("BGMusic") + PlayerPrefs.GetInt ("BtnSound"));
		Assert.True (On ("Music") && On ("MusicON") && !On ("MusicOFF") && On ("Sound") && !On ("SoundOFF"));
	}

	[Fact]
	public void SettingsOpenAndCloseAndTheBackKeyOpensNoPrompt ()
	{
		// Escape while Settings is open must not open the quit prompt or freeze time.
		Do ("click Setting_Fnc", "key Escape");
		Assert.True (On ("SettingPanel") && !On ("MainPanel") && !On ("QuitPanel"));
		Assert.Equal (1f, Time.timeScale);
		Do ("click BackfromSetting_Fnc");
		Assert.True (On ("MainPanel") && !On ("SettingPanel"));
	}

	[Fact]
	public void PickerShowsLocksAndRefusesALockedLevel ()
	{
		PlayerPrefs.SetInt ("Level", 3);
		Do ("click Play_Button_Fnc", "wait 0.1");
		// With Level 3, level 3 shows its text and no lock, while level 4 shows a lock and no
		// text.
		Assert.True (On ("Level_Panel") && On ("Level_Text3") && !On ("Lock3") && On ("Lock4") && !On ("Level_Text4"));
		Do ("click Level_Back_Fnc");
		Assert.True (On ("MainPanel") && !On ("Level_Panel"));
		// Picking locked level 4 loads nothing, so the menu, scene 0, stays.
		Do ("click Play_Button_Fnc", "wait 0.1", "click Levels_Fnc 4", "wait 0.1");
		Assert.Equal (0, Engine.Loaded);
		Do ("click Levels_Fnc 3", "wait 0.1");
		Assert.Equal (1, Engine.Loaded);
		Assert.Equal (3, PlayerPrefs.GetInt ("Cur_Level"));
		Assert.Equal ("Level 3", Text ("Des_Panel"));
	}

	[Fact]
	public void QuitPromptFreezesAndNoOrYesAnswerIt ()
	{
		Do ("key Escape");
		Assert.True (On ("QuitPanel") && !On ("MainPanel"));
		Assert.Equal (0f, Time.timeScale);
		Do ("click No_Fnc");
		Assert.True (!On ("QuitPanel") && On ("MainPanel"));
		Assert.Equal (1f, Time.timeScale);
		Do ("click Exit_Button", "click Yes_Fnc");
		// Quitting is static and shared, so it is reset for the tests that follow.
		Assert.True (On ("QuitPanel") && Engine.Quitting);
		Engine.Quitting = false;
	}

	[Fact]
	public void RateUsAndMoreGamesOpenStorePages ()
	{
		Do ("click RateUs_Fnc", "click MoreGames");
		Assert.Equal (2, Lines ("OpenURL: https://play.google.com/store/apps/"));
	}

	[Fact]
	public void MenuLoadingPanelHidesAfterTwoSeconds ()
	{
		// The click runs no frame. 1.9 s is 114 frames and the panel still shows. After 0.2 s
		// more, 126 frames or 2.1 s in all, it is hidden.
		Do ("click Play_Button_Fnc", "wait 1.9");
		Assert.True (On ("Loading_Panel"));
		Do ("wait 0.2");
		Assert.False (On ("Loading_Panel"));
	}

	[Fact]
	public void CarouselMovesWithASwipeClampedAndShrinks ()
	{
		Do ("drag -400");
		// Slides are 250 apart, so Slide3 is centred at 0 with scale 1 when Slide1 is at -500, and
		// its neighbour shrinks to 0.9.
		Assert.Equal (-500f, O ("Slide1").transform.position.x);
		Assert.Equal (0f, O ("Slide3").transform.position.x);
		Assert.Equal (1f, O ("Slide3").transform.localScale.x, 3);
		Assert.Equal (0.9f, O ("Slide4").transform.localScale.x, 3);
		Do ("drag 4000");
		// Positions are clamped: Slide1 stops at 0, and at -2250, which is 9 × 250, where Slide10
		// is centred.
		Assert.Equal (0f, O ("Slide1").transform.position.x);
		Do ("drag -8000");
		Assert.Equal (-2250f, O ("Slide1").transform.position.x);
	}

	[Fact]
	public void ScenesLogTheirScreenAndButtonsShowTheReadyAd ()
	{
		Do ("click Play_Button_Fnc", "click Level_Back_Fnc");
		// Play_Button_Fnc and Level_Back_Fnc each show an ad, giving two lines.
		Assert.Equal (2, Lines ("Ad: interstitial shown"));
		Play (1);
		Assert.Equal (1, Lines ("Analytics: screen MainMenu"));
		Assert.Equal (1, Lines ("Analytics: screen GamePlay"));
	}

	[Fact]
	public void LevelSetupActivatesCarAndDestinationOfThePickedOrSavedLevel ()
	{
		// Only levels 3, 5, 7 and 9 have coins.
		int[] coins = { 0, 0, 25, 0, 30, 0, 35, 0, 40, 0 };
		for (int n = 1; n <= 10; n++) {
			Host.Start ();
			Play (n);
			Assert.Equal ("Level " + n, Text ("Des_Panel"));
			Assert.Equal (new[] { "Car" + n }, Enumerable.Range (1, 10).Select (i => "Car" + i).Where (On));
			Assert.Equal (new[] { "Dest" + n }, Enumerable.Range (1, 10).Select (i => "Dest" + i).Where (On));
			Assert.Equal (coins [n - 1] > 0, On ("Coins_BG"));
			if (coins [n - 1] > 0)
				Assert.Equal ("0/" + coins [n - 1], Text ("Coins_BG"));
			Assert.Equal (coins [n - 1] > 0, Text ("Des_Panel", 1).StartsWith ("Collect " + coins [n - 1]));
			// The saved path: Scene_Check is cleared as a pass clears it.
			MainMenuScript.Scene_Check = false;
			PlayerPrefs.SetInt ("Level", 11 - n);
			Do ("click Restart_Btn_Fnc", "wait 0.1");
			Assert.Equal ("Level " + (11 - n), Text ("Des_Panel"));
			Assert.True (On ("Car" + (11 - n)) && On ("Dest" + (11 - n)));
		}
	}

	[Fact]
	public void GameplayIsFrozenUntilStartAndFollowsTheToggles ()
	{
		Do ("click SoundON_Fnc");
		PlayerPrefs.SetInt ("Level", 1);
		Do ("click Play_Button_Fnc", "wait 0.1", "click Levels_Fnc 1", "wait 0.1");
		// Gameplay stays frozen until Start_Btn_Fnc, and the sound setting chosen in the menu
		// carries over.
		Assert.Equal (0f, Time.timeScale);
		Assert.True (On ("Des_Panel") && !On ("InGamePanel") && !On ("Sound") && On ("Music"));
		Do ("click Start_Btn_Fnc");
		Assert.Equal (1f, Time.timeScale);
		Assert.True (!On ("Des_Panel") && On ("InGamePanel"));
	}

	[Fact]
	public void PauseFreezesAndResumeUnfreezes ()
	{
		Play (1);
		Do ("click Pause_Btn_Fnc");
		Assert.True (On ("Pause_Panel") && !On ("InGamePanel"));
		Assert.Equal (0f, Time.timeScale);
		Do ("click Resume_Btn_Fnc");
		Assert.True (!On ("Pause_Panel") && On ("InGamePanel"));
		Assert.Equal (1f, Time.timeScale);
	}

	[Fact]
	public void ParkingPassesTheLevelAndUnlocksTheNext ()
	{
		Play (1);
		Park ();
		Assert.True (On ("Passed_Panel") && !On ("InGamePanel"));
		Assert.Equal (0f, Time.timeScale);
		Assert.Equal (2, PlayerPrefs.GetInt ("Level"));
		Assert.Equal (2, PlayerPrefs.GetInt ("Cur_Level"));
	}

	[Fact]
	public void ParkingNeedsParkEnteredThenDestStayedIn ()
	{
		Play (1);
		// Staying in Dest before Park is entered, staying in Park, and entering Dest all leave the
		// level unpassed.
		Do ("stay Dest", "wait 0.1", "enter Park", "stay Park", "wait 0.1", "enter Dest", "stay Dest", "wait 0.1");
		Assert.False (On ("Passed_Panel"));
		Park ();
		Assert.True (On ("Passed_Panel"));
	}

	[Fact]
	public void PassAtLevelTenStaysAtTen ()
	{
		Play (10);
		Park ();
		// Passing the last level keeps both Level and Cur_Level at 10.
		Assert.Equal (10, PlayerPrefs.GetInt ("Level"));
		Assert.Equal (10, PlayerPrefs.GetInt ("Cur_Level"));
	}

	[Fact]
	public void CoinsCountAndTheLastOnePassesThenNextPlaysTheNextLevel ()
	{
		Play (3);
		for (int i = 0; i < 24; i++)
			Do ("enter Coin");
		Assert.Equal ("24/25", Text ("Coins_BG"));
		Assert.False (On ("Passed_Panel"));
		// The 25th coin passes the level, and every coin plays one sound, 25 in all.
		Do ("enter Coin", "wait 0.1");
		Assert.Equal ("25/25", Text ("Coins_BG"));
		Assert.True (On ("Passed_Panel"));
		Assert.Equal (4, PlayerPrefs.GetInt ("Level"));
		Assert.Equal (25, Lines ("PlayClipAtPoint"));
		Assert.DoesNotContain (Engine.Objects, o => o.name == "Coin" && o.activeSelf);
		Do ("click Next_Btn_Fnc", "wait 0.1");
		Assert.Equal ("Level 4", Text ("Des_Panel"));
		Assert.True (On ("Car4"));
	}

	[Fact]
	public void CoinSoundPlaysOnlyWhileSoundIsOn ()
	{
		Do ("click SoundON_Fnc");
		Play (3);
		Do ("enter Coin");
		Assert.Equal ("1/25", Text ("Coins_BG"));
		// With sound off, a coin is still counted but plays no clip.
		Assert.Equal (0, Lines ("PlayClipAtPoint"));
	}

	[Fact]
	public void TimerCountsDownThenFails ()
	{
		Play (1);
		// After 15.5 s, 90 - 15.5 = 74.5 s remain, shown as 1:14. Another 74.6 s brings the total
		// to 90.1 s, past the limit, so the level fails.
		Do ("wait 15.5");
		Assert.Equal ("1:14", Text ("InGamePanel"));
		Do ("wait 74.6");
		Assert.True (On ("Fail_Panel") && !On ("InGamePanel"));
		Assert.Equal (0f, Time.timeScale);
	}

	[Fact]
	public void NextRestartMenuAndBackKeyLoadTheirScenes ()
	{
		Play (1);
		Do ("click Restart_Btn_Fnc", "wait 0.1");
		Assert.True (On ("Car1"));
		// A restart freezes gameplay again, so Start_Btn_Fnc is needed before parking.
		Do ("click Start_Btn_Fnc");
		Park ();
		Do ("click Next_Btn_Fnc", "wait 0.1");
		Assert.Equal ("Level 2", Text ("Des_Panel"));
		Assert.True (On ("Car2"));
		Do ("click Menu_Btn_Fnc", "wait 0.1");
		Assert.Equal (0, Engine.Loaded);
		Assert.Equal (1f, Time.timeScale);
		Play (1);
		// Escape during gameplay loads the menu and unfreezes time.
		Do ("key Escape");
		Assert.Equal (0, Engine.Loaded);
		Assert.Equal (1f, Time.timeScale);
	}

	[Fact]
	public void SteeringTurnsTheCarTenDegreesASecond ()
	{
		Play (1);
		// TurnSpeed 10: holding Left for 1 s gives -10, and holding Right for 3 s adds 30, giving
		// 20. The ranges allow for float sums over many frames.
		Do ("down Left", "wait 1", "up Left");
		Assert.InRange (Y ("Car1"), -10.01f, -9.99f);
		Do ("down Right", "wait 3", "up Right");
		Assert.InRange (Y ("Car1"), 19.99f, 20.01f);
	}

	[Fact]
	public void RaceAndBrakeChangeSpeed ()
	{
		Play (1);
		Do ("down Race", "wait 1");
		Assert.InRange (RaceBrakeScript.Speed, 1.95f, 2.05f);
		// "wait 0.01" rounds to a single frame, so these assertions read the speed one frame after
		// release.
		Do ("up Race", "wait 0.01");
		Assert.InRange (RaceBrakeScript.Speed, 1.45f, 1.55f);
		Do ("down Brake", "wait 1");
		Assert.InRange (RaceBrakeScript.Speed, -1.31f, -1.29f);
		Do ("up Brake", "wait 0.01");
		Assert.InRange (RaceBrakeScript.Speed, -1.26f, -1.24f);
	}

	[Fact]
	public void PointerFacesTheActiveDestination ()
	{
		Play (1);
		Vector3 d = O ("Dest1").transform.position;
		// Dest1 is at (-45, 0, 40), so the expected yaw is atan2(-45, 40), about -48.37 degrees.
		Assert.Equal (Math.Atan2 (d.x, d.z) * 180 / Math.PI, Y ("Pointer"), 3);
	}

	[Fact]
	public void GameplayLoadingPanelWaitsWhileFrozen ()
	{
		Play (1);
		// While paused, timeScale 0 makes deltaTime 0, so 3 s of frames do not advance the loading
		// delay. After resuming, 2.1 s does.
		Do ("click Pause_Btn_Fnc", "wait 3");
		Assert.True (On ("Loading_Panel"));
		Do ("click Resume_Btn_Fnc", "wait 2.1");
		Assert.False (On ("Loading_Panel"));
	}
}
