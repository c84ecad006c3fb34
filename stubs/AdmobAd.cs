// Stand-in for the AdMob ads plug-in: no ad service, only the calls the game makes. Loading
// makes one interstitial ready; showing writes a line to the standard error and uses it up.
using System;

public class AdmobAd {
	static AdmobAd instance;
	bool ready;

	public static AdmobAd Instance(){
		if (instance == null) {
			instance = new AdmobAd ();
		}
		return instance;
	}

	public void LoadInterstitialAd(){
		ready = true;
	}

	public void ShowInterstitialAd(){
		if (ready) {
			Console.Error.WriteLine ("Ad: interstitial shown");
			ready = false;
		}
	}
}
