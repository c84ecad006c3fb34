/*
 * Sets up the gameplay scene for one level and handles its in-game buttons. Awake freezes time and
 * takes the level number from MainMenuScript.LevelNo when Scene_Check is set, or from the saved
 * "Level" preference otherwise. It then shows that level's description and enables the matching
 * player and destination. For coin levels it also shows the coin counter and sets
 * LevelProgressScript.TotalCoins. Most buttons show an interstitial ad, request the next one and
 * raise the loading panel, which Update hides after a two-second countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameControllerScript : MonoBehaviour {

	public GameObject InGamePanel, Pause_Panel, Des_Panel,Loading_Panel, Coins_BG, Sound, Music;
	/// <summary>
	/// Indexed by level number minus one, so level 3 uses Players[2] and Destinations[2]; Awake
	/// only activates entries and never deactivates any.
	/// </summary>
	public GameObject[] Players=new GameObject[10];
	public GameObject[] Destinations=new GameObject[10];
	public Text Des_Text, LevelNo_Text;
	/// <summary>
	/// One description per level, indexed by level minus one; levels 3, 5, 7 and 9 are the coin
	/// levels, and their coin counts match the TotalCoins values Awake sets.
	/// </summary>
	string[] Despt_String ={"Drive the car to the destination and park there in specified time." ,"Drive the car to the destination and park there in specified time.","Collect 25 Coins in 90 seconds to comlete this level.",
	"Drive the car to the destination and park there in specified time.","Collect 30 Coins in 90 seconds to comlete this level.",
	"Drive the car to the destination and park there in specified time.","Collect 35 Coins in 90 seconds to comlete this level.",
	"Drive the car to the destination and park there in specified time.","Collect 40 Coins in 90 seconds to comlete this level.","Drive the car to the destination and park there in specified time."};

	/// <summary>
	/// Loading_Check arms the countdown in Update, which adds seconds to timer until it reaches
	/// timerMax.
	/// </summary>
	bool Loading_Check;
	float timer, timerMax;
	// Use this for initialization
	void Awake ()
	{
		// The level starts frozen behind the description panel; Start_Btn_Fnc sets timeScale back
		// to 1.
		Time.timeScale = 0f;

		// Scene_Check is set by the menu's level list and cleared by LevelProgressScript on a win,
		// so loads after a win read the saved "Level" that the win has just advanced.
		if (MainMenuScript.Scene_Check == true) {
			LevelNo_Text.text = "Level "+ MainMenuScript.LevelNo.ToString ();
		} else {
			LevelNo_Text.text = "Level "+ PlayerPrefs.GetInt ("Level").ToString ();
		}

		if (MainMenuScript.Scene_Check == true) {
			// The level number must be 1 to 10 for this index; level 1 reads Despt_String[0].
			Des_Text.text = Despt_String [MainMenuScript.LevelNo - 1];
			if (MainMenuScript.LevelNo == 1) {
				Players [0].SetActive (true);
				Destinations [0].SetActive (true);
			} else if (MainMenuScript.LevelNo == 2) {
				Players [1].SetActive (true);
				Destinations [1].SetActive (true);
			} else if (MainMenuScript.LevelNo == 3) {
				Players [2].SetActive (true);
				Destinations [2].SetActive (true);
				// Awake runs before any Start in the loaded scene, so LevelProgressScript.Start
				// sees this target when it builds its "0/25" text.
				Coins_BG.SetActive (true);
				LevelProgressScript.TotalCoins = 25;
			}else if (MainMenuScript.LevelNo == 4) {
				Players [3].SetActive (true);
				Destinations [3].SetActive (true);
			}else if (MainMenuScript.LevelNo == 5) {
				Players [4].SetActive (true);
				Destinations [4].SetActive (true);
				Coins_BG.SetActive (true);
				LevelProgressScript.TotalCoins = 30;
			}else if (MainMenuScript.LevelNo == 6) {
				Players [5].SetActive (true);
				Destinations [5].SetActive (true);
			}else if (MainMenuScript.LevelNo == 7) {
				Players [6].SetActive (true);
				Destinations [6].SetActive (true);
				Coins_BG.SetActive (true);
				LevelProgressScript.TotalCoins = 35;
			}else if (MainMenuScript.LevelNo == 8) {
				Players [7].SetActive (true);
				Destinations [7].SetActive (true);
			}else if (MainMenuScript.LevelNo == 9) {
				Players [8].SetActive (true);
				Destinations [8].SetActive (true);
				Coins_BG.SetActive (true);
				LevelProgressScript.TotalCoins = 40;
			}else if (MainMenuScript.LevelNo == 10) {
				Players [9].SetActive (true);
				Destinations [9].SetActive (true);
			}

		} else {
			// Same mapping as the branch above, keyed on the saved level instead of the menu's
			// choice.
			Des_Text.text = Despt_String [PlayerPrefs.GetInt ("Level")-1];
			if (PlayerPrefs.GetInt ("Level") == 1) {
				Players [0].SetActive (true);
				Destinations [0].SetActive (true);
			} else if (PlayerPrefs.GetInt ("Level") == 2) {
				Players [1].SetActive (true);
				Destinations [1].SetActive (true);
			}else if (PlayerPrefs.GetInt ("Level") == 3) {
				Players [2].SetActive (true);
				Destinations [2].SetActive (true);
				Coins_BG.SetActive (true);
				LevelProgressScript.TotalCoins = 25;
			}else if (PlayerPrefs.GetInt ("Level") == 4) {
				Players [3].SetActive (true);
				Destinations [3].SetActive (true);
			}else if (PlayerPrefs.GetInt ("Level") == 5) {
				Players [4].SetActive (true);
				Destinations [4].SetActive (true);
				Coins_BG.SetActive (true);
				LevelProgressScript.TotalCoins = 30;
			}else if (PlayerPrefs.GetInt ("Level") == 6) {
				Players [5].SetActive (true);
				Destinations [5].SetActive (true);
			}else if (PlayerPrefs.GetInt ("Level") == 7) {
				Players [6].SetActive (true);
				Destinations [6].SetActive (true);
				Coins_BG.SetActive (true);
				LevelProgressScript.TotalCoins = 35;
			}else if (PlayerPrefs.GetInt ("Level") == 8) {
				Players [7].SetActive (true);
				Destinations [7].SetActive (true);
			}else if (PlayerPrefs.GetInt ("Level") == 9) {
				Players [8].SetActive (true);
				Destinations [8].SetActive (true);
				Coins_BG.SetActive (true);
				LevelProgressScript.TotalCoins = 40;
			}else if (PlayerPrefs.GetInt ("Level") == 10) {
				Players [9].SetActive (true);
				Destinations [9].SetActive (true);
			}

		}
	}

	void Start ()
	{
		timerMax = 2f;
		Loading_Check = false;
	
		if(GoogleAnalytics.instance)
		{
			GoogleAnalytics.instance.LogScreen("GamePlay");
		}

		// Load Intersitial ads on start.
		AdmobAd.Instance().LoadInterstitialAd();

		// A value of 0 turns the object off; any other value, including the 1 MainMenuScript
		// writes on first launch, turns it on.
		if (PlayerPrefs.GetInt ("BtnSound") == 0) {
			Sound.SetActive (false);
		} else {
			Sound.SetActive (true);
		}

		if (PlayerPrefs.GetInt ("BGMusic") == 0) {
			Music.SetActive (false);
		} else {
			Music.SetActive (true);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{

		// Time.deltaTime is scaled by Time.timeScale, so while the game is frozen the count stands
		// still; with timeScale at 1 the panel hides after about two seconds.
		if (Loading_Check == true) {
			timer += Time.deltaTime; 

			if (timer >=timerMax){
				timerMax = 2f;
				timer = 0;
				Loading_Panel.SetActive (false);
				Loading_Check = false;
			}
		} 

		// MainMenuScript.Awake sets timeScale back to 1 after this load.
		if (Input.GetKey (KeyCode.Escape)) {
			Time.timeScale = 0f;
			Application.LoadLevel ("MainMenu");
		}
	
	}
	public void Start_Btn_Fnc(){
	
		Des_Panel.SetActive (false);
		InGamePanel.SetActive (true);
		Time.timeScale = 1f;
	}

	/// <summary>
	/// The ad is shown from the cache and another is requested at once so one is ready for the next
	/// press; the loading panel raised here only counts down once time runs again.
	/// </summary>
	public void Pause_Btn_Fnc(){
		Loading_Check = true;
		Loading_Panel.SetActive (true);
		AdmobAd.Instance().ShowInterstitialAd();
		AdmobAd.Instance().LoadInterstitialAd();
		InGamePanel.SetActive (false);
		Pause_Panel.SetActive (true);
		Time.timeScale = 0f;
	}
	public void Resume_Btn_Fnc(){
	
		Pause_Panel.SetActive (false);
		InGamePanel.SetActive (true);
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Reloads the same scene; Awake then picks the next level because the win cleared Scene_Check
	/// and advanced the saved "Level".
	/// </summary>
	public void Next_Btn_Fnc(){
		Loading_Check = true;
		Loading_Panel.SetActive (true);
		AdmobAd.Instance().ShowInterstitialAd();
		AdmobAd.Instance().LoadInterstitialAd();
		Application.LoadLevel (Application.loadedLevel);

	}

	public void Menu_Btn_Fnc(){
		Loading_Check = true;
		Loading_Panel.SetActive (true);
		AdmobAd.Instance().ShowInterstitialAd();
		AdmobAd.Instance().LoadInterstitialAd();
		Application.LoadLevel ("MainMenu");
	
	}

	/// <summary>
	/// Also reloads the same scene; Awake replays MainMenuScript.LevelNo while Scene_Check is still
	/// set, or the saved "Level" otherwise.
	/// </summary>
	public void Restart_Btn_Fnc(){
		Loading_Check = true;
		Loading_Panel.SetActive (true);
		AdmobAd.Instance().ShowInterstitialAd();
		AdmobAd.Instance().LoadInterstitialAd();
		Application.LoadLevel (Application.loadedLevel);
	
	}


}
