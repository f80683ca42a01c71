// The example: plays the Unity player's part. It builds the scenes' objects in code (blank placeholders, no art),
// runs frames, and turns typed lines into clicks, keys, tilt and car motion; after each line it prints the screen.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Program {
	/// <summary>
	/// One frame lasts a sixtieth of a second; every Run adds it, times Time.timeScale, to the
	/// engine's clock.
	/// </summary>
	public const float Frame = 1f / 60;

	public static void Main (string[] args) {
		// The first argument must name a Market member exactly, case included; an unknown name
		// throws, and no argument means GooglePlay.
		Start (args.Length > 0 ? Enum.Parse<Market> (args [0]) : Market.GooglePlay);
		PrintScreen ();
		// Reads until standard input ends and prints the screen after each line, so a script of
		// commands can be piped in.
		for (string line; (line = Console.ReadLine ()) != null; ) {
			Do (line);
			PrintScreen ();
		}
	}

	// The game starts with Init, whose AdsManager loads the menu on the next frame.
	public static void Start (Market market) {
		Build (market);
		SceneManager.LoadScene (Constants.INIT_SCENE);
		// LoadScene only records the scene; this first frame builds Init and runs its Start, and
		// the second carries out the menu load Init asked for, so the first screen printed is the
		// menu.
		PlayerLoop.Run (Frame);
		PlayerLoop.Run (Frame);
	}

	static void PrintScreen () {
		// Prints the active scene's name in brackets, then the active objects in creation order,
		// each Text followed by its string in quotes.
		Console.WriteLine ("[" + SceneManager.GetActiveScene ().name + "] " + string.Join (", ", PlayerLoop.Active ().Select (Show)));
	}

	// One typed line, then a frame.
	public static void Do (string line) {
		// Three empty words are appended so words[0] to words[2] always exist: "wait" alone gives
		// words[1] = "", which fails to parse and leaves a at 0.
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries).Append ("").Append ("").Append ("").ToArray ();
		float.TryParse (words [1], NumberStyles.Float, CultureInfo.InvariantCulture, out float a);
		float.TryParse (words [2], NumberStyles.Float, CultureInfo.InvariantCulture, out float b);
		// Only an active object is found, so outside a race there is no car, and drive or finish
		// fall through to the button search.
		GameObject car = GameObject.FindGameObjectWithTag (Constants.PLAYER_TAG);
		// The first word picks the command: close NAME hides an active object; wait S runs frames
		// until S seconds pass (wait 2 runs about 119, plus the last one below); key NAME, e.g.
		// key Escape, sets the key released next frame; tilt A sets sideways acceleration; drive
		// SPEED ANGLE sets the car's velocity to SPEED along its forward turned ANGLE degrees
		// about the vertical; finish sends OnTriggerEnter with the car's collider to the first
		// Finish; load NAME requests a scene; any other word is tried as a button.
		if (words [0] == "close" && Find (words [1])) Find (words [1]).SetActive (false);
		else if (words [0] == "wait") for (float t = Frame; t < a; t += Frame) PlayerLoop.Run (Frame);
		else if (words [0] == "key" && Enum.TryParse (words [1], out Input.keyUp)) { }
		else if (words [0] == "tilt") Input.acceleration = new Vector3 (a, 0, 0);
		else if (words [0] == "drive" && car) car.GetComponent<Rigidbody> ().velocity = Quaternion.Euler (0, b, 0) * car.transform.forward * a;
		else if (words [0] == "finish" && car) UnityEngine.Object.FindObjectOfType<Finish> ().gameObject.SendMessage ("OnTriggerEnter", car.GetComponent<Collider> ());
		else if (words [0] == "load") SceneManager.LoadScene (words [1]);
		else if (!Click (words [0])) Console.WriteLine ("Unknown line: " + line);
		// Every line ends with one frame: a scene requested above loads at its start, and the key
		// set by key is seen by this frame's Update and cleared at its end.
		PlayerLoop.Run (Frame);
	}

	// A button: the public method of that name on the scene's behaviours (not on the AdsManager kept from Init).
	static bool Click (string method) {
		bool found = false;
		foreach (MonoBehaviour b in PlayerLoop.Active ().SelectMany (o => o.GetComponents<MonoBehaviour> ())) {
			MethodInfo m = b.GetType ().GetMethod (method, Type.EmptyTypes);
			// Only public methods without parameters match, and the assembly test stops members
			// declared outside AdsManager's assembly, such as ToString or GetType, from counting
			// as buttons.
			if (m != null && m.DeclaringType.Assembly == typeof (AdsManager).Assembly && !(b is AdsManager)) {
				// Every matching behaviour is invoked, not only the first, so a name found on two
				// behaviours runs twice.
				m.Invoke (b, null);
				found = true;
			}
		}
		return found;
	}

	static string Show (GameObject o) {
		Text text = o.GetComponent<Text> ();
		return text ? o.name + " \"" + text.text + "\"" : o.name;
	}

	static GameObject Find (string name) { return PlayerLoop.Active ().FirstOrDefault (o => o.name == name); }

	/// <summary>
	/// Scene builders run while PlayerLoop.building is set, so SetActive here only records the flag
	/// and no script wakes until the builder returns.
	/// </summary>
	static GameObject Obj (string name, GameObject parent = null, bool active = true) {
		GameObject go = new GameObject (name);
		go.transform.parent = parent?.transform;
		go.SetActive (active);
		return go;
	}

	static T Add<T> (string name, GameObject parent = null, bool active = true) where T : Component, new() {
		return Obj (name, parent, active).AddComponent<T> ();
	}

	static GameObject Car (string name, bool locked, int price, int season) {
		CarLocked car = Add<CarLocked> (name);
		car.carLocked = locked;
		car.carPrice = price;
		car.availableAtSeason = season;
		return car.gameObject;
	}

	// The scenes, as the engine's scene files would hold them.
	public static void Build (Market market) {
		PlayerLoop.scenes [Constants.INIT_SCENE] = () => {
			AdsManager ads = Add<AdsManager> ("AdsManager");
			ads.market = market;
			ads.bundleVersion = "1.0";
			ads.adcolonyAppId_GP = "app-gp";
			ads.adcolonyZone_GP = "zone-gp";
			ads.adcolonyZoneV4VC_GP = "zone-gp-v4vc";
			ads.unityadsDefaultZone = "video";
			ads.unityadsZoneV4VC = "rewardedVideo";
			ads.adsInMainMenu = ads.adsInGarage = ads.adsInLoading = ads.adsAtPause = ads.adsAtMissionEnd = ads.adsInGame = true;
			ads.delayBetweenAds = 30;
			ads.autoLoadNextScene = true;
			ads.levelName = Constants.MENU_SCENE;
		};
		PlayerLoop.scenes [Constants.MENU_SCENE] = () => {
			Add<AdsRunAtStart> ("menuAds").loc = Location.MainMenu;
			Add<ButtonDisabler> ("btnMoreGames");
			GameObject lamp = Add<BrokenLamp> ("lamp").gameObject;
			Obj ("light1", lamp);
			Obj ("light2", lamp);
		};
		PlayerLoop.scenes [Constants.GARAGE_SCENE] = () => {
			GarageController garage = Add<GarageController> ("Garage");
			// The GUI and PlayerMoney share the Garage object, so PlayerMoney's Awake finds the
			// GUI and shows the balance at Start.
			GarageGUIController gui = garage.gameObject.AddComponent<GarageGUIController> ();
			garage.gameObject.AddComponent<PlayerMoney> ();
			gui.selectBtn = Obj ("selectBtn");
			gui.selectLbl = Obj ("selectLbl");
			gui.priceLbl = Add<Text> ("priceLbl").gameObject;
			gui.buyBtn = Obj ("buyBtn");
			gui.lockIcon = Obj ("lockIcon");
			gui.lockSeasonLbl = Add<Text> ("lockSeasonLbl", gui.lockIcon).gameObject;
			gui.dialogBuying = Obj ("dialogBuying", null, false);
			gui.dialogNoMoney = Obj ("dialogNoMoney", null, false);
			gui.dialogNoVideo = Obj ("dialogNoVideo", null, false);
			gui.dialogFreeCoins = Obj ("dialogFreeCoins", null, false);
			gui.btnShop = Obj ("btnShop");
			gui.shop = Obj ("shop", null, false);
			gui.moneyTxt = Add<Text> ("moneyTxt");
			garage.cars = new [] { Car ("car0", false, 0, 1), Car ("car1", true, 2000, 1), Car ("car2", true, 20000, 2) };
			garage.nextSceneName = Constants.GAME_SCENE;
			garage.prevSceneName = Constants.MENU_SCENE;
			Add<AdsRunAtStart> ("garageAds").loc = Location.Garage;
		};
		PlayerLoop.scenes [Constants.GAME_SCENE] = () => {
			GameController game = Add<GameController> ("Level");
			game.trackPrefabName = Enumerable.Range (0, 6).Select (i => "track" + i).ToArray ();
			game.carPrefabName = new [] { "car0", "car1", "car2" };
			foreach (string name in game.trackPrefabName) {
				// Templates are built inactive, so they neither show nor run; the game gets them
				// through Resources.Load, and copies made by Instantiate stay inactive until
				// turned on.
				GameObject track = Obj (name, null, false);
				GameObject start = Obj ("StartPoint", track);
				start.tag = "StartPoint";
				start.transform.position = new Vector3 (0, 0, 5);
				Add<Finish> ("Finish", track).gameObject.AddComponent<Collider> ();
				Resources.prefabs ["Tracks/" + name] = track;
			}
			foreach (string name in game.carPrefabName) {
				GameObject car = Obj (name, null, false);
				// The tag is copied to each instantiated car, which is how Do finds the player's
				// car once it is active.
				car.tag = Constants.PLAYER_TAG;
				car.AddComponent<Rigidbody> ();
				car.AddComponent<Collider> ();
				Resources.prefabs ["Cars/" + name] = car;
			}
			game.btnPause = Obj ("btnPause");
			game.pnlPause = Obj ("pnlPause", null, false);
			game.pnlFinish = Obj ("pnlFinish", null, false);
			game.earnedMoney = Add<Text> ("earnedMoney", game.pnlFinish).gameObject;
			game.gameObject.AddComponent<DriftManager> ();
			game.gameObject.AddComponent<PlayerMoney> ();
			game.gameObject.AddComponent<InputManager> ();
			AdsPeriodically ads = game.gameObject.AddComponent<AdsPeriodically> ();
			ads.loc = Location.InGame;
			ads.timeToShowAds = 60;
		};
	}
}
