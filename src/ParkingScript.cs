using UnityEngine;
using UnityEngine.UI;

public class ParkingScript : MonoBehaviour {
	public static bool ParkCheck1;

	// Use this for initialization
	void Start ()
	{
		ParkCheck1 = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Static flag read by LevelProgressScript. Entering any trigger other than "Park" clears it.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Park") {
			ParkCheck1 = true;
		} else {
			ParkCheck1 = false;
		}
	}

}
