/*
 * Runs the main menu: first-launch defaults, the sound and music toggles, the settings and quit
 * panels, and level selection. Start writes defaults when "PlayCount" is 0, then syncs the toggle
 * icons and audio objects to the saved values. Update hides the loading panel after a countdown,
 * opens the quit panel on Escape unless SettingCheck is set, and refreshes the level grid while
 * the level panel is open. Choosing an allowed level stores it in the static LevelNo, sets
 * Scene_Check and loads the gameplay scene, where GameControllerScript reads both.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuScript : MonoBehaviour {
	public GameObject MusicON, MusicOFF, SoundON, SoundOFF, MainPanel, SettingPanel, QuitPanel, Level_Panel, Loading_Panel, Sound, Music;
	bool SettingCheck, PlayCheck, Loading_Check;
	int Level;
	public static int LevelNo;
	/// <summary>
	/// Static, so it survives the scene load; true makes GameControllerScript use LevelNo instead
	/// of the saved level.
	/// </summary>
	public static bool Scene_Check;
	/// <summary>
	/// One entry per level button 1 to 9, indexed by level minus one.
	/// </summary>
	public GameObject[] Level_Text=new GameObject[9];
	public GameObject[] Lock=new GameObject[9];
	float timer, timerMax;

	void Awake(){
		
		// Gameplay scenes freeze time before loading this one, so it is restored here.
		Time.timeScale = 1f;
	}

	void Start ()
	{
		timerMax = 2f;
		Loading_Check = false;
		if(GoogleAnalytics.instance)
		{
			GoogleAnalytics.instance.LogScreen("MainMenu");
		}

		// Load Intersitial ads on start.
		AdmobAd.Instance().LoadInterstitialAd();

		// A key that was never saved reads as 0, so this block runs once on first launch.
		if (PlayerPrefs.GetInt ("PlayCount") == 0) {
			PlayerPrefs.SetInt ("BtnSound", 1);
			PlayerPrefs.SetInt ("BGMusic", 1);
			PlayerPrefs.SetInt ("PlayCount", 1);
			PlayerPrefs.SetInt ("Level", 1);
			PlayerPrefs.SetInt ("Cur_Level", 1);
		}
		if (PlayerPrefs.GetInt ("BtnSound") == 0) {
			SoundON.SetActive (false);
			SoundOFF.SetActive (true);
			Sound.SetActive (false);
		} else {
			SoundOFF.SetActive (false);
			SoundON.SetActive (true);
			Sound.SetActive (true);
		}

		if (PlayerPrefs.GetInt ("BGMusic") == 0) {
			MusicON.SetActive (false);
			MusicOFF.SetActive (true);
			Music.SetActive (false);
		} else {
			MusicOFF.SetActive (false);
			MusicON.SetActive (true);
			Music.SetActive (true);
		}
		SettingCheck = false;
		PlayCheck = false;
		Scene_Check = false;

	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Loading_Check == true) {
			timer += Time.deltaTime; 

			if (timer >=timerMax){
				timerMax = 2f;
				timer = 0;
				Loading_Panel.SetActive (false);
				Loading_Check = false;
			}
		} 

		// SettingCheck is set while the settings or level panel is open, which keeps the quit
		// prompt from covering them.
		if (Input.GetKey (KeyCode.Escape) && SettingCheck == false) {
			Time.timeScale = 0f;
			MainPanel.SetActive (false);
			SettingPanel.SetActive (false);
			QuitPanel.SetActive (true);
		}

		// Read every frame, so Levels_Fnc always compares against the current saved level.
		Level = PlayerPrefs.GetInt ("Level");
		if (PlayCheck == true) {
			// Entry i shows unlocked only when i < Level: with Level 4, entries 1 to 3 show their
			// text and 4 to 9 show locks.
			for (int i = 1; i <= 9; i++) {
				if (i < Level) {
					Level_Text [i-1].SetActive (true);
					Lock [i-1].SetActive (false);
				} else {
					Level_Text [i-1].SetActive (false);
					Lock [i-1].SetActive (true);
				}
			}
		}
	
	}

	/// <summary>
	/// The ad runs on every press, but the scene loads only when Level_No is at most the saved
	/// "Level".
	/// </summary>
	public void Levels_Fnc(int Level_No){
		AdmobAd.Instance().ShowInterstitialAd();
		AdmobAd.Instance().LoadInterstitialAd();
		if (Level_No <= Level) {
		LevelNo = Level_No;
		// Level_No is at most the saved level, so LevelProgressScript's LevelNo >= Cur_Level test
		// holds when this level is won.
		PlayerPrefs.SetInt ("Cur_Level",Level_No);
		Level_Panel.SetActive (false);
		Scene_Check = true;
		Loading_Panel.SetActive (true);
		Application.LoadLevel ("Demo3_Mobile");
		}
	}

	public void Exit_Button(){
		// Time stays frozen while the prompt is up; No_Fnc restores it.
		Time.timeScale = 0f;
		MainPanel.SetActive (false);
		SettingPanel.SetActive (false);
		QuitPanel.SetActive (true);
	}

	public void Play_Button_Fnc(){
		Loading_Check = true;
		Loading_Panel.SetActive (true);
		AdmobAd.Instance().ShowInterstitialAd();
		AdmobAd.Instance().LoadInterstitialAd();
		SettingCheck = true;
		QuitPanel.SetActive (false);
		SettingPanel.SetActive (false);
		MainPanel.SetActive (false);
		Level_Panel.SetActive (true);
		PlayCheck = true;
	}

	public void Level_Back_Fnc(){
		Loading_Check = true;
		Loading_Panel.SetActive (true);
		AdmobAd.Instance().ShowInterstitialAd();
		AdmobAd.Instance().LoadInterstitialAd();
		PlayCheck = false;
		SettingCheck = false;
		Level_Panel.SetActive (false);
		MainPanel.SetActive (true);
	}
	/// <summary>
	/// Handles the ON icon: pressing it turns music off and swaps in the OFF icon; MusicOFF_Fnc is
	/// the reverse.
	/// </summary>
	public void MusicON_Fnc(){
		PlayerPrefs.SetInt ("BGMusic", 0);
		Music.SetActive (false);
		MusicON.SetActive (false);
		MusicOFF.SetActive (true);
	}

	public void MusicOFF_Fnc(){
		PlayerPrefs.SetInt ("BGMusic", 1);
		Music.SetActive (true);
		MusicOFF.SetActive (false);
		MusicON.SetActive (true);
	}

	/// <summary>
	/// Same pattern for button sounds, stored under "BtnSound".
	/// </summary>
	public void SoundON_Fnc(){
		PlayerPrefs.SetInt ("BtnSound", 0);
		Sound.SetActive (false);
		SoundON.SetActive (false);
		SoundOFF.SetActive (true);
	}

	public void SoundOFF_Fnc(){
		PlayerPrefs.SetInt ("BtnSound", 1);
		Sound.SetActive (true);
		SoundOFF.SetActive (false);
		SoundON.SetActive (true);
	}
	public void BackfromSetting_Fnc(){
		Loading_Check = true;
		Loading_Panel.SetActive (true);
		AdmobAd.Instance().ShowInterstitialAd();
		AdmobAd.Instance().LoadInterstitialAd();
		SettingCheck = false;
		SettingPanel.SetActive (false);
		MainPanel.SetActive (true);
	}

	public void Yes_Fnc(){
		Application.Quit ();
	}
	public void No_Fnc(){
		Loading_Check = true;
		Loading_Panel.SetActive (true);
		AdmobAd.Instance().ShowInterstitialAd();
		AdmobAd.Instance().LoadInterstitialAd();
		QuitPanel.SetActive (false);
		MainPanel.SetActive (true);
		Time.timeScale = 1f;
	}
	public void RateUs_Fnc(){
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.drivesimulator&hl=en");
	}
	public void MoreGames(){
		Application.OpenURL ("https://play.google.com/store/apps/dev?id=0000000000000000000&hl=en");
	}

	public void Setting_Fnc(){
		SettingCheck = true;
		MainPanel.SetActive (false);
		SettingPanel.SetActive (true);
	}

}
