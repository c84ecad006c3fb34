/*
 * Decides when a level is won and records progress. A parking level is won while
 * ParkingScript.ParkCheck1 is set and this object stays in a trigger tagged "Dest". A coin level
 * is won when "Coin" pickups reach the static TotalCoins. Either win freezes time, swaps to the
 * passed panel and clears MainMenuScript.Scene_Check. If the saved level is at least "Cur_Level",
 * it also raises both "Level" and "Cur_Level" to the next level, capped at 10.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelProgressScript : MonoBehaviour {
	public GameObject InGame_Panel, Passed_Panel;
	public Text Coins_Text;
	int LevelNo;
	int CoinsCount;
	/// <summary>
	/// Static, so GameControllerScript.Awake can set it before Start builds the counter text; the
	/// value carries over into later scene loads.
	/// </summary>
	public static int TotalCoins;
	/// <summary>
	/// OnTriggerStay runs for each overlapping trigger, so this holds the result of whichever one
	/// was reported last.
	/// </summary>
	bool ParkCheck2;
	public AudioClip CoinsAudio;


	void Start ()
	{
		// Progress is keyed on the saved level, not on the menu's LevelNo.
		LevelNo = PlayerPrefs.GetInt ("Level");
		CoinsCount = 0;
		ParkCheck2 = false;
		Coins_Text.text = CoinsCount.ToString () + "/" + TotalCoins.ToString();
	}

	// Update is called once per frame
	void Update ()
	{
		// Update keeps running at timeScale 0, so this block repeats every frame after a win.
		// Example: on level 1 with Cur_Level 1, the first frame writes 2 to both keys; the next
		// frame 1 >= 2 fails, so nothing else changes.
		if (ParkingScript.ParkCheck1 == true && ParkCheck2 == true) {
			MainMenuScript.Scene_Check = false;
			InGame_Panel.SetActive (false);
			Passed_Panel.SetActive (true);
			Time.timeScale = 0f;
			if (LevelNo == 1 && LevelNo>=PlayerPrefs.GetInt("Cur_Level"))  {
				PlayerPrefs.SetInt ("Level", 2);
				PlayerPrefs.SetInt ("Cur_Level", 2);
			}else if (LevelNo == 2 && LevelNo>=PlayerPrefs.GetInt("Cur_Level"))  {
				PlayerPrefs.SetInt ("Level", 3);
				PlayerPrefs.SetInt ("Cur_Level", 3);
				// The next level is a coin level, so its target is stored here as well.
				TotalCoins = 25;
				}else if (LevelNo == 3 && LevelNo>=PlayerPrefs.GetInt("Cur_Level")) {
					PlayerPrefs.SetInt ("Level", 4);
					PlayerPrefs.SetInt ("Cur_Level", 4);
				}else if (LevelNo == 4 && LevelNo>=PlayerPrefs.GetInt("Cur_Level")) {
					PlayerPrefs.SetInt ("Level", 5);
					PlayerPrefs.SetInt ("Cur_Level", 5);
				TotalCoins = 30;
				}else if (LevelNo == 5 && LevelNo>=PlayerPrefs.GetInt("Cur_Level")) {
					PlayerPrefs.SetInt ("Level", 6);
					PlayerPrefs.SetInt ("Cur_Level", 6);
				}else if (LevelNo == 6 && LevelNo>=PlayerPrefs.GetInt("Cur_Level")) {
					PlayerPrefs.SetInt ("Level", 7);
					PlayerPrefs.SetInt ("Cur_Level", 7);
				TotalCoins = 35;
				}else if (LevelNo == 7 && LevelNo>=PlayerPrefs.GetInt("Cur_Level")) {
					PlayerPrefs.SetInt ("Level", 8);
					PlayerPrefs.SetInt ("Cur_Level", 8);
				}else if (LevelNo == 8 && LevelNo>=PlayerPrefs.GetInt("Cur_Level")) {
					PlayerPrefs.SetInt ("Level", 9);
					PlayerPrefs.SetInt ("Cur_Level", 9);
				TotalCoins = 40;
				}else if (LevelNo == 9 && LevelNo>=PlayerPrefs.GetInt("Cur_Level")) {
					PlayerPrefs.SetInt ("Level", 10);
					PlayerPrefs.SetInt ("Cur_Level", 10);
				}else if (LevelNo == 10 && LevelNo>=PlayerPrefs.GetInt("Cur_Level")) {
					// Level 10 is the last, so its win keeps both keys at 10.
					PlayerPrefs.SetInt ("Level", 10);
					PlayerPrefs.SetInt ("Cur_Level", 10);
				}
		}
	
	}

	void OnTriggerStay(Collider other)
	{
		if (other.gameObject.tag == "Dest") {
			ParkCheck2 = true;
		} else {
			ParkCheck2 = false;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Coin") {
			// The coin is deactivated first, so it cannot fire another enter while hidden.
			other.gameObject.SetActive (false);
			// A pickup counts only while below the target. With a target of 25, the win branch
			// runs on the pickup that brings the counter to 25/25.
			if (CoinsCount < TotalCoins) {
				CoinsCount++;
				Coins_Text.text = CoinsCount.ToString () + "/" + TotalCoins.ToString ();
				if (PlayerPrefs.GetInt ("BtnSound") == 1) {
					AudioSource.PlayClipAtPoint (CoinsAudio, other.gameObject.transform.position);
				}
			}
			// Same win handling as Update, run by the pickup that reaches the target.
			if (CoinsCount >= TotalCoins)  {
				MainMenuScript.Scene_Check = false;
				InGame_Panel.SetActive (false);
				Passed_Panel.SetActive (true);
				Time.timeScale = 0f;
				if (LevelNo == 1 && LevelNo>=PlayerPrefs.GetInt("Cur_Level"))  {
					PlayerPrefs.SetInt ("Level", 2);
					PlayerPrefs.SetInt ("Cur_Level", 2);
				}else if (LevelNo == 2 && LevelNo>=PlayerPrefs.GetInt("Cur_Level"))  {
					PlayerPrefs.SetInt ("Level", 3);
					PlayerPrefs.SetInt ("Cur_Level", 3);
					TotalCoins = 25;
				}else if (LevelNo == 3 && LevelNo>=PlayerPrefs.GetInt("Cur_Level")) {
					PlayerPrefs.SetInt ("Level", 4);
					PlayerPrefs.SetInt ("Cur_Level", 4);
				}else if (LevelNo == 4 && LevelNo>=PlayerPrefs.GetInt("Cur_Level")) {
					PlayerPrefs.SetInt ("Level", 5);
					PlayerPrefs.SetInt ("Cur_Level", 5);
					TotalCoins = 30;
				}else if (LevelNo == 5 && LevelNo>=PlayerPrefs.GetInt("Cur_Level")) {
					PlayerPrefs.SetInt ("Level", 6);
					PlayerPrefs.SetInt ("Cur_Level", 6);
				}else if (LevelNo == 6 && LevelNo>=PlayerPrefs.GetInt("Cur_Level")) {
					PlayerPrefs.SetInt ("Level", 7);
					PlayerPrefs.SetInt ("Cur_Level", 7);
					TotalCoins = 35;
				}else if (LevelNo == 7 && LevelNo>=PlayerPrefs.GetInt("Cur_Level")) {
					PlayerPrefs.SetInt ("Level", 8);
					PlayerPrefs.SetInt ("Cur_Level", 8);
				}else if (LevelNo == 8 && LevelNo>=PlayerPrefs.GetInt("Cur_Level")) {
					PlayerPrefs.SetInt ("Level", 9);
					PlayerPrefs.SetInt ("Cur_Level", 9);
					TotalCoins = 40;
				}else if (LevelNo == 9 && LevelNo>=PlayerPrefs.GetInt("Cur_Level")) {
					PlayerPrefs.SetInt ("Level", 10);
					PlayerPrefs.SetInt ("Cur_Level", 10);
				}else if (LevelNo == 10 && LevelNo>=PlayerPrefs.GetInt("Cur_Level")) {
					PlayerPrefs.SetInt ("Level", 10);
					PlayerPrefs.SetInt ("Cur_Level", 10);
				}
			}


		}
	}


}
