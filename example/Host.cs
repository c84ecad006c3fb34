// The start: plays the engine's part. It builds the scenes "MainMenu" (0) and "Demo3_Mobile" (1)
// in code, as the editor would, loads MainMenu, and runs the commands read from standard input,
// one a line, until the input ends or the game quits.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Holds the state that lasts between commands: named is refilled by each scene builder, while
/// fingers outlives scene loads and sets Input.touchCount.
/// </summary>
public static class Host
{
	// The objects that `show` lists when active, and the on-screen buttons a finger is on.
	static readonly List<GameObject> named = new List<GameObject> ();
	/// <summary>
	/// A set, so a second "down" on a button already held still counts as one finger.
	/// </summary>
	static readonly HashSet<string> fingers = new HashSet<string> ();

	public static void Main ()
	{
		// The first frame runs before any command is read, so MainMenu's Awake and Start have
		// already run when the first line arrives.
		Start ();
		string line;
		// Quitting is checked before each read, so after Application.Quit no further input is
		// consumed.
		while (!Engine.Quitting && (line = Console.ReadLine ()) != null)
			Run (line);
	}

	// Loads MainMenu and runs its first frame.
	public static void Start ()
	{
		// The invariant culture makes float.Parse in commands and the number formats in Show use a
		// dot as the decimal point.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		// Start may be called again, as the tests do, so fingers left from an earlier run are
		// dropped and the touch count is reset.
		fingers.Clear ();
		Input.touchCount = 0;
		// Clearing first keeps a repeated Start from appending duplicate scenes after the first
		// two.
		Engine.Scenes.Clear ();
		Engine.Scenes.Add (("MainMenu", MainMenu));
		Engine.Scenes.Add (("Demo3_Mobile", Gameplay));
		// Load builds the scene and wakes its active objects, and Frame then runs Start and one
		// Update.
		Engine.Load (0);
		Engine.Frame ();
	}

	/// <summary>
	/// Runs inside Load while Engine.building is set, so SetActive here wakes nothing, and Load
	/// wakes the active objects afterwards.
	/// </summary>
	static void MainMenu ()
	{
		named.Clear ();
		MainMenuScript m = new GameObject ("Menu").AddComponent<MainMenuScript> ();
		// Each name must match a public field of MainMenuScript exactly, because Wire looks the
		// field up by that name.
		Wire (m, true, "MainPanel", "MusicON", "MusicOFF", "SoundON", "SoundOFF", "Sound", "Music");
		Wire (m, false, "SettingPanel", "QuitPanel", "Level_Panel", "Loading_Panel");
		// Nine entries, with i from 0 to 8 giving Level_Text2 through Level_Text10 and Lock2
		// through Lock10, so level 1 has no text and no lock.
		for (int i = 0; i < 9; i++) {
			m.Level_Text [i] = Make ("Level_Text" + (i + 2), false);
			m.Lock [i] = Make ("Lock" + (i + 2), false);
		}
		kSliderScript s = new GameObject ("Carousel").AddComponent<kSliderScript> ();
		// Each slide gets a RectTransform, which replaces its plain Transform so the slider can
		// set anchoredPosition.
		s.buttons = new GameObject[10];
		for (int i = 0; i < 10; i++) {
			s.buttons [i] = new GameObject ("Slide" + (i + 1));
			s.buttons [i].AddComponent<RectTransform> ();
		}
		s.spaceBetweenButtons = 250;
		s.maxScale = 2500;
		s.swipeMultiplyer = 1000;
		s.TestCamera = new GameObject ("TestCamera").AddComponent<Camera> ();
		// At 800 by 480 pixels, Drag's start point (400, 240) is the middle of the view, and
		// ScreenToViewportPoint maps it to (0.5, 0.5).
		s.TestCamera.pixelWidth = 800;
		s.TestCamera.pixelHeight = 480;
		new GameObject ("GoogleAnalytics").AddComponent<GoogleAnalytics> ();
	}

	static void Gameplay ()
	{
		named.Clear ();
		GameControllerScript g = new GameObject ("GameController").AddComponent<GameControllerScript> ();
		Wire (g, true, "Des_Panel", "Sound", "Music");
		Wire (g, false, "InGamePanel", "Pause_Panel", "Loading_Panel", "Coins_BG");
		// Both Texts sit on Des_Panel in this order, so GetComponents gives LevelNo_Text at index
		// 0 and Des_Text at index 1.
		g.LevelNo_Text = g.Des_Panel.AddComponent<Text> ();
		g.Des_Text = g.Des_Panel.AddComponent<Text> ();
		GameObject passed = Make ("Passed_Panel", false), fail = Make ("Fail_Panel", false);
		// A single coins Text is shared by all ten cars' progress scripts.
		Text coins = g.Coins_BG.AddComponent<Text> ();
		for (int i = 0; i < 10; i++) {
			GameObject car = g.Players [i] = Make ("Car" + (i + 1), false);
			LevelProgressScript p = car.AddComponent<LevelProgressScript> ();
			p.InGame_Panel = g.InGamePanel;
			p.Passed_Panel = passed;
			p.Coins_Text = coins;
			p.CoinsAudio = new AudioClip { name = "Coins" };
			car.AddComponent<ParkingScript> ();
			foreach (string side in new[] { "Left", "Right" }) {
				// Each car carries two steering components, Left and Right, and Press tells them
				// apart by ButtonName.
				BtnControlBike b = car.AddComponent<BtnControlBike> ();
				b.ButtonName = side;
				b.TurnSpeed = 10;
				b.Player = car;
			}
			// The "Dest" tag lets FindGameObjectWithTag find whichever destination is active.
			// Positions run from x = -45 for Dest1 to 45 for Dest10, all at z = 40.
			g.Destinations [i] = Make ("Dest" + (i + 1), false, "Dest");
			g.Destinations [i].AddComponent<Collider> ();
			g.Destinations [i].transform.position = new Vector3 (10 * i - 45, 0, 40);
		}
		TimerScript t = new GameObject ("Timer").AddComponent<TimerScript> ();
		t.TotalTime = 90;
		t.InGame_panel = g.InGamePanel;
		t.Fail_Panel = fail;
		// This is the only Text on InGamePanel, so reading that panel's first Text gives the
		// timer.
		t.Timer_Text = g.InGamePanel.AddComponent<Text> ();
		new GameObject ("Pointer").AddComponent<PointerScript> ();
		new GameObject ("RaceBrake").AddComponent<RaceBrakeScript> ();
		// Park stays active and carries a collider, so an "enter Park" command always finds it.
		new GameObject ("Park") { tag = "Park" }.AddComponent<Collider> ();
		new GameObject ("GoogleAnalytics").AddComponent<GoogleAnalytics> ();
	}

	/// <summary>
	/// Every object made here is added to named, and Show lists the active ones in creation order.
	/// </summary>
	static GameObject Make (string name, bool active, string tag = "Untagged")
	{
		GameObject o = new GameObject (name) { tag = tag };
		o.SetActive (active);
		named.Add (o);
		return o;
	}

	// Each named GameObject field of the script gets an object of the field's name.
	static void Wire (MonoBehaviour script, bool active, params string[] fields)
	{
		foreach (string f in fields)
			script.GetType ().GetField (f).SetValue (script, Make (f, active));
	}

	/// <summary>
	/// Only objects that are active themselves count, and results follow Engine.Objects order,
	/// which holds only the loaded scene.
	/// </summary>
	static T[] Live<T> () => Engine.Objects.Where (o => o.activeSelf).SelectMany (o => o.GetComponents<T> ()).ToArray ();

	public static void Run (string line)
	{
		// Empty entries are dropped, so repeated spaces are harmless. A blank line gives an empty
		// array, and FirstOrDefault turns that into null.
		string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		string arg = w.Length > 1 ? w [1] : "";
		try {
			switch (w.FirstOrDefault ()) {
			case null:
				break;
			case "click":
				// Extra words are parsed as ints, so "click Levels_Fnc 3" passes [3]. A word that
				// is not an integer throws, and the catch below reports it.
				Click (arg, w.Skip (2).Select (a => (object)int.Parse (a)).ToArray ());
				break;
			case "down":
			case "up":
				Press (arg, w [0] == "down");
				break;
			case "key":
				// The key is held for exactly one frame and then released.
				Input.keys.Add (Enum.Parse<KeyCode> (arg));
				Engine.Frame ();
				Input.keys.Clear ();
				break;
			case "wait":
				// Seconds become frames at 60 a second, rounded: "wait 0.1" gives 6 frames, "wait
				// 0.01" gives 1 and "wait 15.5" gives 930.
				for (int i = 0; i < Math.Round (float.Parse (arg) * 60); i++)
					Engine.Frame ();
				break;
			case "enter":
			case "stay":
				Trigger (arg, w [0] == "enter" ? "OnTriggerEnter" : "OnTriggerStay");
				break;
			case "drag":
				Drag (float.Parse (arg));
				break;
			case "show":
				Show ();
				break;
			default:
				Console.WriteLine ("unknown command: " + w [0]);
				break;
			}
		} catch (Exception e) {
			// Exceptions thrown from code called through reflection arrive wrapped, so the inner
			// message is the one printed.
			Console.WriteLine ("cannot do \"" + line + "\": " + (e.InnerException ?? e).Message);
		}
	}

	// The on-screen button wired to the script's public method of that name.
	static void Click (string name, object[] args)
	{
		// The first active script that declares a public method of that name takes the click. A
		// parameterless method qualifies, since All is true on no parameters. A wrong argument
		// count makes Invoke throw, which Run reports. No frame runs here.
		foreach (MonoBehaviour b in Live<MonoBehaviour> ()) {
			MethodInfo m = b.GetType ().GetMethod (name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if (m != null && m.GetParameters ().All (p => p.ParameterType == typeof (int))) {
				m.Invoke (b, args);
				return;
			}
		}
		Console.WriteLine ("no button " + name);
	}

	// A finger goes down on, or lifts off, Left, Right, Race or Brake.
	static void Press (string name, bool down)
	{
		RaceBrakeScript r = Live<RaceBrakeScript> ().FirstOrDefault ();
		// Only active objects are searched, so Left and Right find a button only on the active
		// car.
		BtnControlBike b = Live<BtnControlBike> ().FirstOrDefault (x => x.ButtonName == name);
		if (r != null && name == "Race")
			r.onBtn_Race (down);
		else if (r != null && name == "Brake")
			r.onBtn_Brake (down);
		else if (b != null && down)
			b.OnPointerDown (new PointerEventData ());
		else if (b != null)
			b.OnPointerUp (new PointerEventData ());
		else {
			Console.WriteLine ("no button " + name);
			return;
		}
		// The finger is recorded only after a button has taken the press.
		Touch (name, down);
	}

	static void Touch (string name, bool down)
	{
		if (down)
			fingers.Add (name);
		else
			fingers.Remove (name);
		Input.touchCount = fingers.Count;
	}

	// The physics reports the active car in a trigger: Park, the active Dest, or a new Coin.
	static void Trigger (string tag, string message)
	{
		// The car is the first active object that has a LevelProgressScript.
		GameObject car = Live<LevelProgressScript> ().FirstOrDefault ()?.gameObject;
		// Each "Coin" command creates a fresh active coin. Other tags find the first active object
		// carrying that tag.
		GameObject t = tag == "Coin" ? new GameObject ("Coin") { tag = "Coin" } : GameObject.FindGameObjectWithTag (tag);
		if (car == null || t == null) {
			Console.WriteLine ("no car, or no trigger tagged " + tag);
			return;
		}
		// SendMessage calls the method on every script of the car. No frame runs, so the effects
		// that Update shows wait for a later command.
		car.SendMessage (message, t.GetComponent<Collider> () ?? t.AddComponent<Collider> ());
	}

	// A swipe from the screen's middle, over six frames.
	static void Drag (float pixels)
	{
		// Frame one puts the finger down while wasDown is false, which makes GetMouseButtonDown
		// true. Four frames each move the pointer by pixels/4, so "drag -400" moves it 100 pixels
		// a frame to x = 0. The last frame lifts the finger, which makes GetMouseButtonUp true.
		Input.mousePosition = new Vector3 (400, 240, 0);
		Touch ("swipe", true);
		Engine.Frame ();
		for (int i = 0; i < 4; i++) {
			Input.mousePosition.x += pixels / 4;
			Engine.Frame ();
		}
		Touch ("swipe", false);
		Engine.Frame ();
	}

	static void Show ()
	{
		Console.WriteLine ("scene " + Engine.Scenes [Engine.Loaded].name + ", timeScale " + Time.timeScale);
		Console.WriteLine ("active: " + string.Join (" ", named.Where (o => o.activeSelf).Select (o => o.name)));
		foreach (Text t in Live<Text> ())
			Console.WriteLine (t.gameObject.name + ": " + t.text);
		// Saved is sorted, so prefs print in key order.
		Console.WriteLine ("prefs: " + string.Join (" ", PlayerPrefs.Saved.Select (p => p.Key + "=" + p.Value)));
		if (Live<RaceBrakeScript> ().Any ())
			Console.WriteLine ("Speed " + RaceBrakeScript.Speed.ToString ("0.###"));
		foreach (Component c in Live<LevelProgressScript> ().Concat<Component> (Live<PointerScript> ()))
			Console.WriteLine (c.gameObject.name + " Y " + c.transform.eulerAngles.y.ToString ("0.##"));
		foreach (kSliderScript s in Live<kSliderScript> ())
			Console.WriteLine ("carousel: " + string.Join (", ", s.buttons.Select (b => b.name + " x=" + b.transform.position.x + " scale=" + b.transform.localScale.x.ToString ("0.##"))));
	}
}
