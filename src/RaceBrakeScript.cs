/*
 * Turns two held UI buttons into a static Speed. With the race button held it accelerates by 0.05
 * a frame up to 1, then by 0.025 up to 2. On release it drops by 0.5 a frame. Braking subtracts
 * 0.6 a frame while Speed is above -0.8, and a negative Speed then recovers by 0.05 a frame.
 */
using UnityEngine;

public class RaceBrakeScript : MonoBehaviour
{

	bool Race, Brake;
	public static float Speed;
	// Use this for initialization
	void Start ()
	{
		Speed = 0f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		Debug.Log (Speed);
		if (Input.GetButton ("Fire1") && Race == true) {
			if (Speed <= 1) {
				Speed += 0.05f;
			} else if (Speed > 1 && Speed < 2) {
				Speed += 0.025f;
			}

		} else if (Speed > 0 ){
			Speed -= 0.5f;
		}
				
		if (Input.GetButton ("Fire1") && Brake == true) {
			if (Speed > -0.8) {
				Speed -= 0.6f;
			}
		} else if (Speed < 0) {
			Speed += 0.05f;
		}
	}

	public void onBtn_Race(bool btnIsPressed){
		Race = btnIsPressed;
	}
	public void onBtn_Brake(bool btnIsPressed){
		Brake = btnIsPressed;
	}
}
