// Stand-in for the Google Analytics plug-in: no analytics service. Each scene holds one; its Awake
// makes it the instance, and LogScreen writes the screen's name to the standard error.
using System;
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour {
	public static GoogleAnalytics instance;

	void Awake(){
		instance = this;
	}

	public void LogScreen(string title){
		Console.Error.WriteLine ("Analytics: screen " + title);
	}
}
