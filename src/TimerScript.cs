/*
 * Counts TotalTime down each frame and shows it as minutes:seconds; at zero it freezes time and
 * swaps the in-game panel for the fail panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerScript : MonoBehaviour {
	
	// Use this for initialization
	public GameObject InGame_panel, Fail_Panel;
	public float TotalTime, TimerVar;
	public Text Timer_Text;
	float min, sec;


	void Start ()
	{
		TimerVar = TotalTime;
	}
	
	// Update is called once per frame
	void Update ()
	{
		TimerVar -= Time.deltaTime;

			if (TimerVar <= 0) {
			InGame_panel.SetActive (false);
			Fail_Panel.SetActive (true);
			Time.timeScale = 0f;
			} else {
				// Example: 90.5 gives min 1 and sec 30, shown as "1:30"; exactly 60 shows "0:0",
				// and seconds are not zero-padded.
				if (TimerVar > 60f) {
					min = Mathf.Floor (TimerVar / 60f);
				} else {
					min = 0;
				}
			sec = Mathf.Floor (TimerVar % 60);
			Timer_Text.text = min.ToString ("F0") + ":" + sec.ToString ("F0");
			}
	
	}
}
